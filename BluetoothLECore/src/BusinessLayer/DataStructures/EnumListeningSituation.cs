namespace BluetoothLE.Core.BusinessLayer.DataStructures
{
    /// <summary>
    /// Fb4H keeps a duration of each listening situations,
    /// but we considers noise as 'Other'
    /// </summary>
    public enum EnumListeningSituation
    {
       SpeechInQuiet,
       SpeechInNoise,
       Noise,
       Music,
       Car,
       Quiet,
    }
}
