namespace Foundation.Core.BusinessLayer.Configuration
{
    /// <summary>
    /// Brand of the application and of the hearing instruments. The value is the brand code a
    /// configuration file carries and goes into the high nibble of an acoustic pairing address
    /// (brand * 16 + address), so it stays below 16.
    /// </summary>
    public enum EnumBrand
    {
        Unknown = 0,
        Neutral = 1,
        Siemens = 2,
        Telriria = 3,
        SyleVo = 4,
        TelririaSyleVo = 5,
        Taltalin = 6,
        General = 7
    }
}
