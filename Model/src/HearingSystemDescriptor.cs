/*
 * Describes one discovered hearing system: its configuration, bimodal pairing ids, trusted bond
 * method and whether that bond is required, discovery status, battery level, rechargeable support
 * and supported status. Setters are internal, so only code in this assembly fills or changes it.
 * Several flags are derived from the stored values rather than stored themselves.
 */
using BLE.HI;

namespace Model
{
    public class HearingSystemDescriptor
    {
        /// <summary>
        /// Starts as a system with neither side found, no bond method and an undecided support
        /// status; IsRechargeableSupported keeps its default of false.
        /// </summary>
        internal HearingSystemDescriptor()
        {
            HearingSystemConfiguration = HearingSystemConfiguration.None;
            BimodallyPairedDeviceUUID = null;
            BimodallyPairedDeviceOwnId = null;
            TrustedBondMethod = HIPlatformTrustedBondMethod.None;
            TrustedBondRequired = false;
            DiscoveredHearingSystemStatus = DiscoveredHearingSystemStatus.IncompleteBothSidesMissing;
            BatteryLevel = default(HIPlatformBatteryLevel);
            HearingSystemSupportedStatus = HearingSystemSupportedStatus.Undecided;
        }

        /// <summary>
        /// Only hearingSystemSupportedStatus is optional, and it defaults to Undecided.
        /// </summary>
        internal HearingSystemDescriptor(HearingSystemConfiguration hearingSystemConfiguration, string bimodallyPairedDeviceUUID, string bimodallyPairedDeviceOwnId, HIPlatformTrustedBondMethod trustedBondMethod, bool trustedBondRequired, DiscoveredHearingSystemStatus discoveredHearingSystemStatus, HIPlatformBatteryLevel batteryLevel, bool isRechargeableSupported, HearingSystemSupportedStatus hearingSystemSupportedStatus = HearingSystemSupportedStatus.Undecided)
        {
            HearingSystemConfiguration = hearingSystemConfiguration;
            BimodallyPairedDeviceUUID = bimodallyPairedDeviceUUID;
            BimodallyPairedDeviceOwnId = bimodallyPairedDeviceOwnId;
            TrustedBondMethod = trustedBondMethod;
            TrustedBondRequired = trustedBondRequired;
            DiscoveredHearingSystemStatus = discoveredHearingSystemStatus;
            BatteryLevel = batteryLevel;
            IsRechargeableSupported = isRechargeableSupported;
            HearingSystemSupportedStatus = hearingSystemSupportedStatus;
        }

        public HearingSystemConfiguration HearingSystemConfiguration { get; internal set; }
        public string BimodallyPairedDeviceUUID { get; internal set; }
        public string BimodallyPairedDeviceOwnId { get; internal set; }
        /// <summary>
        /// The own id alone decides bimodality, so a UUID without an own id still counts as not
        /// bimodal.
        /// </summary>
        public bool IsBimodal { get { return !string.IsNullOrEmpty(BimodallyPairedDeviceOwnId); } }
        public HIPlatformTrustedBondMethod TrustedBondMethod { get; internal set; }
        /// <summary>
        /// Any trusted bond method other than None marks the system as P6D1, so the two values
        /// cannot disagree.
        /// </summary>
        public bool IsP6D1 { get { return TrustedBondMethod != HIPlatformTrustedBondMethod.None; } }
        public bool TrustedBondRequired { get; internal set; }
        public DiscoveredHearingSystemStatus DiscoveredHearingSystemStatus { get; internal set; }
        /// <summary>
        /// True only for the Complete status; every incomplete status gives false.
        /// </summary>
        public bool IsComplete { get { return DiscoveredHearingSystemStatus == DiscoveredHearingSystemStatus.Complete; } }
        public HIPlatformBatteryLevel BatteryLevel { get; internal set; }
        public bool IsRechargeableSupported { get; internal set; }
        public HearingSystemSupportedStatus HearingSystemSupportedStatus { get; internal set; }

        public override string ToString()
        {
            // Prints the derived flags beside the stored values they come from, with the two
            // pairing ids in quotes, so null and empty ids both show as empty quotes.
            return string.Format("(HearingSystemConfiguration={0}, BimodallyPairedDeviceUUID=\"{1}\", BimodallyPairedDeviceOwnId=\"{2}\", IsBimodal={3}, HIPlatformTrustedBondMethod={4}, IsP6D1={5}, TrustedBondRequired={6}, DiscoveredHearingSystemStatus={7}, IsComplete={8}, BatteryLevel={9}, HearingSystemSupportedStatus={10})", HearingSystemConfiguration, BimodallyPairedDeviceUUID, BimodallyPairedDeviceOwnId, IsBimodal, TrustedBondMethod, IsP6D1, TrustedBondRequired, DiscoveredHearingSystemStatus, IsComplete, BatteryLevel, HearingSystemSupportedStatus);
        }
    }
}
