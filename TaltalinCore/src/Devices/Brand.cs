namespace Taltalin.Core.Devices
{
    /// <summary>
    /// Brand values; None means unset.
    /// </summary>
    public enum Brand
    {
        None,
        Telriria,
        SyleVo,
        // The names the SDK layer uses for the same brands.
        SYLEDOR = SyleVo,
        BRIVIVIA = Telriria
    }
}
