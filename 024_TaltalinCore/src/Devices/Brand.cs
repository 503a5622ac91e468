namespace Taltalin.Core.Devices
{
    /// <summary>
    /// Brand values; None means unset.
    /// </summary>
    public enum Brand
    {
        None,
        Telriria,
        SyleVo
    }
}
