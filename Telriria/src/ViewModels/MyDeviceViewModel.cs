/*
 * Drives a settings screen for the paired hearing device. Init creates the button command and
 * fills the heading, description, button text and left/right Bluetooth names, either from
 * SDKManager's paired device or from the labels for the unpaired state. The button either opens
 * the pairing flow modally or raises ShowConfirmationAlert. ForgetPairingAsync tracks the removal,
 * clears local position, form-factor and usage data, forgets the SDK pairing, and resets the texts
 * to the unpaired state. Init must run before ButtonPressed is used, because the command is
 * created there.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Telriria.AdobeAnalytics;
using Telriria.Helpers;

using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using SdkManager;

namespace Telriria.ViewModels
{
    public class MyDeviceViewModel : MyBaseViewModel
    {

        #region Public variables

        /// <summary>
        /// Public field rather than a property, null until Init assigns it.
        /// </summary>
        public RelayCommand ButtonPressed;

        #endregion


        #region Public Properties

        string _Heading;

        public string Heading
        {
            get { return _Heading; }
            set
            {
                Set(() => Heading, ref _Heading, value);
            }
        }

        private string _Description;

        public string Description
        {
            get { return _Description; }
            set
            {
                Set(() => Description, ref _Description, value);
            }
        }

        public string AlertTitle
        {
            get
            {
                return LabelProvider.Get(Providers.LabelKeys.SET_59);
            }

        }

        public string AlertMessage
        {
            get
            {
                return LabelProvider.Get(Providers.LabelKeys.SET_60);
            }

        }

        public string AlertRemove
        {
            get
            {
                return LabelProvider.Get(Providers.LabelKeys.SET_61);
            }

        }

        public string AlertCancel
        {
            get
            {
                return LabelProvider.Get(Providers.LabelKeys.SET_62);
            }

        }

        /// <summary>
        /// Requires a paired device: PairedDevice is dereferenced without a check, so this throws
        /// NullReferenceException when nothing is paired, unlike IsMFI and IsPaired.
        /// </summary>
        public HearingSystemFittingConfiguration DeviceType
        {
            get
            {
                return SDKManager.Instance.PairedDevice.FittingConfiguration;
            }
        }

        /// <summary>
        /// Short-circuits to false when no device is paired, so IsMfi is only read on a non-null
        /// device.
        /// </summary>
        public bool IsMFI
        {
            get
            {
                return SDKManager.Instance.PairedDevice != null && SDKManager.Instance.PairedDevice.IsMfi;
            }
        }

        string _RightDeviceName;
        public string RightDeviceName
        {
            get { return _RightDeviceName; }
            set
            {
                Set(() => RightDeviceName, ref _RightDeviceName, value);
            }
        }

        string _LeftDeviceName;
        public string LeftDeviceName
        {
            get { return _LeftDeviceName; }
            set
            {
                Set(() => LeftDeviceName, ref _LeftDeviceName, value);
            }
        }

        string _ButtonText;
        public string ButtonText
        {
            get { return _ButtonText; }
            set
            {
                Set(() => ButtonText, ref _ButtonText, value);
            }
        }

        public bool IsPaired() => SDKManager.Instance.PairedDevice != null;

        #endregion

        #region Events

        /// <summary>
        /// Raised by OnButtonPressed when a device is paired.
        /// </summary>
        public event System.Action ShowConfirmationAlert;
        public event System.Action ShowPairing;

        #endregion

        #region Constructors

        public MyDeviceViewModel()
        {
        }

        #endregion

        #region Other methods

        public void Init()
        {
            // Each call builds a new command instance, so a view holding the previous one keeps
            // the old instance.
            ButtonPressed = new RelayCommand(OnButtonPressed);

            Title = LabelProvider.Get(Providers.LabelKeys.SET_00);

            // With no paired device both names become null.
            LeftDeviceName = SDKManager.Instance.PairedDevice?.LeftBluetoothName;
            RightDeviceName = SDKManager.Instance.PairedDevice?.RightBluetoothName;

            if (SDKManager.Instance.PairedDevice != null)
            {
                ButtonText = App.LabelProvider.Get(Providers.LabelKeys.SET_58);
                Description = LabelProvider.Get(Providers.LabelKeys.SET_57);
                // SET_55 is shown when both sides are present, SET_98 when only one of HasLeft or
                // HasRight is true.
                Heading = AreBothConnectedDevices() ? App.LabelProvider.Get(Providers.LabelKeys.SET_55) : App.LabelProvider.Get(Providers.LabelKeys.SET_98);
            }
            else
            {
                ButtonText = App.LabelProvider.Get(Providers.LabelKeys.SET_07);
                Heading = App.LabelProvider.Get(Providers.LabelKeys.SET_03);
                Description = App.LabelProvider.Get(Providers.LabelKeys.SET_06);
            }
        }

        /// <summary>
        /// Only called after PairedDevice has been checked for null; true only when both sides are
        /// present.
        /// </summary>
        private bool AreBothConnectedDevices()
        {
            return SDKManager.Instance.PairedDevice.HasLeft && SDKManager.Instance.PairedDevice.HasRight;
        }

        #endregion

        #region Button actions

        void OnButtonPressed()
        {
            // With no device, opens pairing_benefits modally with page entry "Settings"; with a
            // device, removal goes through whoever handles the alert event.
            if (SDKManager.Instance.PairedDevice == null)
                GoTo("pairing_benefits", NavigationModel.NavigationType.Modal, "Settings");
            else
                ShowConfirmationAlert?.Invoke();
          
        }

        public async Task<TutorialForget> ForgetPairingAsync()
        {
            // Tracked first, with the last navigation stack entry as context, before any state is
            // cleared.
            AdobeAnalytics.Action.Settings_My_HA_RemoveHA.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());

            // Local position and form-factor data are cleared before the SDK forget call is
            // awaited.
            HearingAidPositionTracker.Instance.Forget();
            MyStorageManager.RemoveHearingAidFormFactor();

            var tutorialForget = await SDKManagerPairingHelper.Instance.ForgetPairingAsync();

            // Runs only after the awaited forget completes; if that call throws, this step and the
            // label reset below are skipped.
            App.UsageDistributionMatrixProvider.ClearInternalStorage();
         
            ButtonText = App.LabelProvider.Get(Providers.LabelKeys.SET_07);
            Heading = App.LabelProvider.Get(Providers.LabelKeys.SET_03);
            Description = App.LabelProvider.Get(Providers.LabelKeys.SET_06);

            // Names become empty strings here, whereas Init sets them to null when nothing is
            // paired.
            LeftDeviceName = "";
            RightDeviceName = "";

            return tutorialForget;
        }

        public void TrackConnectState()
        {
            // Tracks the connect state with the last navigation stack entry, or null when there is
            // no stack.
            AdobeAnalytics.State.SettingsConnect.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
        }

        [Obsolete]
        void OnRemoveCommand()
        {
        }
        #endregion
    }

}
