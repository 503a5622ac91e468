namespace Taltalin.Core.Devices
{
    /// <summary>
    /// Unlike Brand, this has an explicit Unknown value besides None.
    /// </summary>
    public enum HearingAidBrand
    {
        None,
        Telriria,
        SyleVo,
        Unknown
    }
}
