/*
 * Holds string constants for the pairing flow: navigation ids for each pairing state, taken from
 * MenuItemTypeIdConstant, and the label keys used on the pairing screens.
 */
using Telriria.ViewModels;

namespace Telriria.Mappers
{
    /// <summary>
    /// Compile-time constants only, so uses are inlined at each call site.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The pairing flow's pages by the state that shows them: navigation ids of
        /// MenuItemTypeIdConstant, also the keys of FlowDescriptors/PairingFlow.json.
        /// </summary>
        public static class PairingViewModelScreenHandler
        {
            public const string ConnTypeAllowBluetooth = MenuItemTypeIdConstant.PairingAllowBluetooth;
            public const string ConnTypeEnableBluetooth = MenuItemTypeIdConstant.PairingEnableBluetooth;
            public const string ChooseTypTurnAidOn = MenuItemTypeIdConstant.PairingTurnHearingAidsOn;
            public const string BootingHa = MenuItemTypeIdConstant.PairingTurnHearingAidsOnWaitForBoot;
            public const string LookingForDevice = MenuItemTypeIdConstant.PairingLookingForDevice;
            public const string ChooseDeviceSelectType = MenuItemTypeIdConstant.PairingSelectYourDevice;
            public const string BatteryType = MenuItemTypeIdConstant.PairingSelectBatteryType;
            /// <summary>
            /// Despite its name, this state maps to the page that waits for the MFi connection
            /// after the hearing aids are turned on, not to battery selection.
            /// </summary>
            public const string BatteryTypeWaitingForMfiConnected = MenuItemTypeIdConstant.PairingTurnHearingAidsOnWaitForMfiConnected;
            public const string ChooseTypMfiPairedAndConnected = MenuItemTypeIdConstant.PairingMfiPairedAndConnected;
            public const string Connecting = MenuItemTypeIdConstant.PairingConnectingToYourHearingAid;
            public const string Retrieving = MenuItemTypeIdConstant.PairingRetrievingInformation;
            public const string SuccessfullyConnected = MenuItemTypeIdConstant.PairingSuccesfullyConnected;
            public const string FirmwareUnsupported = MenuItemTypeIdConstant.PairingFirmwareUnsupported;
            /// <summary>
            /// Both error states map to the same pairing error page, so they cannot be told apart
            /// by navigation id.
            /// </summary>
            public const string ErrorTurnAidOn = MenuItemTypeIdConstant.PairingError;
            public const string Error = MenuItemTypeIdConstant.PairingError;
        }

        public static class PairingMappers
        {
            /// <summary>
            /// Label keys of the pairing screens.
            /// </summary>
            public static class LabelKey
            {
                /// <summary>
                /// AL_01 and AL_03 are separate label keys, even though both constant names
                /// describe allowing Bluetooth authorization.
                /// </summary>
                public const string AL01AllowBluetoothAuthorizationText = "AL_01";
                public const string AL02DenyBluetoothAuthorizationText = "AL_02";
                public const string AL03AllowBluetoothAuthorizationText = "AL_03";
                public const string PF13UsingTheWrongDevice = "PF_13";
                public const string PF14SeeThisAppTryOtherDevicesButtonText = "PF_14";
                public const string PF15TryOtherDevicesButtonText = "PF_15";
                /// <summary>
                /// Label key for the button that starts another search.
                /// </summary>
                public const string PF23SearchAgainButton = "PF_23";
            }
        }
    }
}
