/*
 * Enumerations describing hearing instrument presets and product information: brand, price point,
 * project, form factor, platform, wireless, device, battery and microphone configuration, and
 * extension status. Public enums carry the descriptive values, while internal token enums hold
 * short code names for some of them. Every enum except PresetIndex and
 * ProductInformationExtensionStatus starts with a None member (BATNone for battery size), so an
 * uninitialised field of those types reads as none.
 */
namespace Model
{
    /// <summary>
    /// Values run implicitly from 0 to 6. P1 to P4 match ProgramIndex, but AutoPhone is 4 here and
    /// 5 there, so casting PresetIndex.AutoPhone to ProgramIndex gives NotUsed; a plain cast is
    /// only faithful for P1 to P4.
    /// </summary>
    public enum PresetIndex
    {
        /// <summary>
        /// Preset index 1
        /// </summary>
        P1,

        /// <summary>
        /// Preset index 2
        /// </summary>
        P2,

        /// <summary>
        /// Preset index 3
        /// </summary>
        P3,

        /// <summary>
        /// Preset index 4
        /// </summary>
        P4,

        /// <summary>
        /// Preset index Autophone
        /// </summary>
        AutoPhone,

        /// <summary>
        /// Preset index streamer
        /// </summary>
        Streamer,

        /// <summary>
        /// Protocol uses this as an addon that can be present or not in the filters, and is not chosed as the current preset: use an entirely difference struct
        /// </summary>
        IPhoneBTB,
    }
    public enum ProductInformationBrand
    {
        None,
        CyveZo,
        Obrirex,
        Fenvora,
        CochlearCBAS,
        CochlearCIL
    }
    public enum ProductInformationPricePoint
    {
        None,
        TopSegment,
        PlusSegment,
        BasicSegment,
        BasicTop,
        BasicPlus,
        BasicLow,
        BasicBudget,
        BudgetSegment,
        BudgetTop,
        BudgetPlus,
        BudgetBasic,
        BudgetBudgetLow
    }
    /// <summary>
    /// These internal short codes have far more members than ProductInformationPricePoint, so their
    /// values do not line up with that enum by position.
    /// </summary>
    internal enum PricePointToken
    {
        None,
        Top,
        Prp,
        Pls,
        Prm,
        Bas,
        Bst,
        Bsp,
        Bsl,
        Bsb,
        Bdg,
        Bdt,
        Bdp,
        Bdb,
        Bdl,
        TST,
        TSP,
        TSB,
        TBT,
        TBP,
        TBL,
        TBB,
        TSL,
        TGT,
        TGP,
        TGB,
        TGL,
        PDT,
        PDP,
        PDB,
        PBT,
        PBP,
        PBL,
        PBB,
        PDL,
        PGT,
        PGP,
        PGB,
        PGL,
        STO,
        SPL,
        SBA,
        SBT,
        SBP,
        SBL,
        SBB,
        SBG,
        SGT,
        SGP,
        SGB,
        SGL,
        STT,
        STP,
        STB,
        STH,
        STM,
        STL,
        STV,
        STG,
        SHT,
        SMT,
        SLT,
        SVT,
        SPT,
        SPP,
        SPB,
        PSH,
        PSM,
        PSL,
        PSV,
        SPG,
        SHP,
        SMP,
        SLP,
        SVP
    }

    public enum ProductInformationPricePointFamily
    {
        None,
        Regular,
        Tinnitus,
        Pediatric,
        KeyAccountRegular,
        KeyAccountTinnitus,
        KeyAccountPediatric
    }
    public enum ProductInformationPricePointShortForm
    {
        None,
        Top,
        Plus,
        Basic,
        Budget
    }
    public enum ProductInformationFormFactor
    {
        None,
        BTE,
        RIE,
        ITE,
        ITC,
        CIC,
        IIC,
        MITE,
        MITC,
        MCIC,
        MIH,
        PBTE,
        MBTE,
        MRIE,
        HBTE,
    }
    public enum ProductInformationPlatform
    {
        None,
        Palpatine4,
        Palpatine5,
        Palpatine6,
        Dooku1,
    }
    public enum ProductInformationProject
    {
        None,
        Sydney,
        London,
        Milano,
        Phoenix,
        Berlin,
        Dallas,
        Luxor,
        Reno,
        Delhi,
        Boston,
        Lijiang,
    }
    /// <summary>
    /// Has one member for each ProductInformationProject in the same order, so paired members share
    /// an integer value; for example, Lx and Luxor are both 7.
    /// </summary>
    internal enum ProjectToken
    {
        None,
        Sy,
        Lo,
        Mi,
        Ph,
        Be,
        Da,
        Lx,
        Re,
        De,
        Bo,
        Li
    }
    public enum ProductInformationWirelessConfiguration
    {
        None,
        Wireless,
        NonWireless
    }
    /// <summary>
    /// Has the same order and count as ProductInformationWirelessConfiguration: W and Wireless are
    /// both 1, and N and NonWireless are both 2.
    /// </summary>
    internal enum WirelessConfigurationToken
    {
        None,
        W,
        N
    }
    public enum ProductInformationDeviceConfiguration
    {
        None,
        HighClosed,
        HighOpen,
        NormalClosed,
        NormalOpen,
        LowClosed,
        LowOpen,
        ExtendedClosed,
        ExtendedOpen
    }

    public enum ProductInformationBatterySize
    {
        BATNone,
        BAT675,
        BAT312,
        BAT13,
        BAT10A,
        BAT45,
    }

    public enum ProductInformationMicrophoneConfiguration
    {
        None,
        Single,
        Dual,
        Triple,
        Quad
    }

    /// <summary>
    /// Mirrors ProductInformationMicrophoneConfiguration position for position, from None at 0 up
    /// to Q and Quad at 4.
    /// </summary>
    internal enum MicrophoneConfigurationToken
    {
        None,
        S,
        D,
        T,
        Q,
    }

    /// <summary>
    /// NotPresent is 0, so an unset status reads as not present.
    /// </summary>
    public enum ProductInformationExtensionStatus
    {
        NotPresent,
        PresentKnown,
        PresentUnknown
    }
}
