namespace Taltalin.Core.Devices
{
    /// <summary>
    /// Says which sides are coupled: left only, right only, or both.
    /// </summary>
    public enum Coupled
    {
        None,
        MonoLeft,
        MonoRight,
        Binaural
    }
}
