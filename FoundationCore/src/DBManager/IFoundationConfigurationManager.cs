using Foundation.Core.BusinessLayer.Configuration;

namespace Foundation.Core.BusinessLayer.DBManager
{
    /// <summary>
    /// The persisted settings of the foundation layer: the application's mode, brand and language,
    /// the paired hearing instruments (ear side, acoustic and RF addresses, pairing flags) and
    /// their last known state.
    /// </summary>
    public interface IFoundationConfigurationManager
    {
        EnumAppMode AppMode { get; set; }

        EnumApplication AppName { get; }

        EnumBrand AppBrand { get; set; }

        EnumPlatform AppPlatform { get; }

        EnumLanguage Language { get; set; }

        bool IsLanguageInitialized { get; set; }

        EnumEarSide PairedHiSide { get; set; }

        byte AcousticAddressLeft { get; set; }

        byte AcousticAddressRight { get; set; }

        string RfAddressLeft { get; set; }

        string RfAddressRight { get; set; }

        bool IsAcousticPairingDone { get; set; }

        bool IsRfPairingDone { get; set; }

        bool IsBinuaralPairing { get; set; }

        bool IsHiInRfState { get; set; }

        /// <summary>
        /// IsHiInRfState as written in the connected mode, whatever the current mode.
        /// </summary>
        bool ActualHiRfState { get; }

        bool IsReceiverMuted { get; set; }

        bool IsMicMuted { get; set; }

        int CurrentProgram { get; set; }

        int LowBatteryInterval { get; set; }

        bool IsFitBitZoneEnabled { get; set; }

        bool IsAadEnabled { get; set; }
    }
}
