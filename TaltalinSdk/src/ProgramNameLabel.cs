namespace Taltalin.Sdk
{
    /// <summary>
    /// The name labels a hearing program carries in the hearing system configuration.
    /// </summary>
    internal enum ProgramNameLabel
    {
        ACUITY_MAP,
        ASTERISK,
        COMFORT,
        ENERGY,
        I,
        MIX,
        MUSIC,
        P1,
        P2,
        P3,
        POTENTIAL,
        QUIET,
        RESTAURANT,
        SINGLE_EAR,
        STRESS,
        T,
        TRI_TWIST,
        TRI_TWIST_NAT,
        TRI_TWIST_TWIN,
        TV
    }
}
