namespace Taltalin.Core.Devices
{
    /// <summary>
    /// Ear side values; None means unset.
    /// </summary>
    public enum EarSide
    {
        None,
        Right,
        Left
    }
}
