/*
 * The known host products. Unknown is 0, so it is the value of an unset field.
 */
namespace Foundation.Core.BusinessLayer.Configuration
{
    /// <summary>
    /// The application (product variant) that hosts the foundation layer.
    /// </summary>
    public enum EnumApplication
    {
        /// <summary>
        /// The other members count up from 1 in written order, so inserting one shifts the values
        /// of all that follow it.
        /// </summary>
        Unknown = 0,
        BPMobile,
        Cloud_APG,
        Cloud_MUR,
        Cloud_RRC,
        Cloud_RU,
        Cloud_SLK,
        Cloud_TH,
        Demo,
        DualMode,
        EasyTuneMobile,
        EmaApplication,
        FitGuide,
        HiPro,
        JALVATIAMobile,
        Lorbera,
        LorberaDemo,
        Obrefen,
        ObrefenIxvedor,
        ObrefenPrimaryImpressionsTranscode,
        ObrefenTranscode,
        Pelvitix,
        Protest,
        Strata,
        Taldeto,
        TelrebexMobile,
        TelririaSDK,
        Trialfitting2,
        Trialfitting3,
        eVDispatch
    }
}
