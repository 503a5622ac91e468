/*
 * Runs the hearing-aid pairing screens. The current page is always the destination of the last
 * navigation stack entry (PageType), and every command and event handler branches on it. Init
 * subscribes to the Bluetooth helper and the pairing helper singletons, and their events are
 * turned into page changes through GoTo. Titles, texts, the button and the animation come from a
 * flow descriptor looked up for the current page. ClosePairing resets the shared helper state, and
 * OnDestroy removes the handlers that Init attached.
 */
using SdkManager;
using System;
using Xamarin.Essentials;
using GalaSoft.MvvmLight.Command;
using Telriria.NavigationModel;
using System.Collections.ObjectModel;
using System.Linq;
using static Telriria.Helpers.SDKManagerPairingHelper;
using static Telriria.LogTracker.Entities.Dwh.Connection;
using static Telriria.LogTracker.Entities.Dwh.SDKSelectionType;
using static Telriria.LogTracker.Entities.Dwh.FittingConfiguration;
using static Telriria.Providers.FlowDescriptorProvider;
using static Telriria.Helpers.BatteryTypeConnectionHelper;
using Telriria.AdobeAnalytics;
using Telriria.Providers;
using Telriria.Models;
using Telriria.Helpers;
using BluetoothHelperComponent;
using Telriria.Mappers;

namespace Telriria.ViewModels
{
    /// <summary>
    /// Apart from the selection and IsReady, this class keeps no state of its own: the battery
    /// type, the instrument list and the descriptor are read from singletons on every access.
    /// </summary>
    public class PairingViewModel : MyBaseViewModel
    {
        /// <summary>
        /// Backing field for the user's chosen system; assign it through the property so IsReady is
        /// recomputed.
        /// </summary>
        IHearingSystem _selectedAiringsAid;
        public IHearingSystem selectedAiringsAid
        {
            get
            {
                return _selectedAiringsAid;
            }
            set
            {
                Set(ref _selectedAiringsAid, value);
                // IsReady follows whether the chosen system is complete and is false while nothing
                // is chosen.
                IsReady = _selectedAiringsAid?.IsComplete ?? false;

            }
        }

        public PairingViewModel()
        {
            // Both commands are created once; their actions switch on PageType when they run, so
            // the same command does different work on different pages.
            ContinueButtonCommand = new RelayCommand(ContinueButtonCommandAction);
            SearchAgainButtonCommand = new RelayCommand(SearchAgainButtonCommandAction);
        }

        /// <summary>
        /// This is null when the navigation model, its stack or the last entry is missing.
        /// </summary>
        public string PageType => NavigationViewModel?.NavigationStack?.LastOrDefault()?.Destination;

        public void Init()
        {
            this.Log();
            // Handlers are removed before they are added so that calling Init again does not
            // attach them twice; removing a handler that is not attached has no effect on a C#
            // event.
            BluetoothHelper.Instance.BluetoothHelperStateChanged -= Instance_BluetoothHelperStateChanged;
            SDKManagerPairingHelper.Instance.HelperStateChanged -= Helper_HelperStateChanged;
            SDKManagerPairingHelper.Instance.HearingAidFound -= Helper_HearingAidFound;

            // On the success screen no handlers are attached, so later helper or Bluetooth events
            // cannot navigate away from it.
            if (PageType != Constants.PairingViewModelScreenHandler.SuccessfullyConnected)
            {
                BluetoothHelper.Instance.BluetoothHelperStateChanged += Instance_BluetoothHelperStateChanged;
                SDKManagerPairingHelper.Instance.HelperStateChanged += Helper_HelperStateChanged;
                SDKManagerPairingHelper.Instance.HearingAidFound += Helper_HearingAidFound;
            }

            // For a system that is paired but not connected, two selection events are logged in
            // this order and the MFi scan starts at once, without waiting for a button press.
            if (PageType == Constants.PairingViewModelScreenHandler.BatteryTypeWaitingForMfiConnected)
            {
                LogSDKSelection(start, LogTracker.Entities.Dwh.FittingConfiguration.undefined);
                LogSDKSelection(MfiPairedNotConnected, LogTracker.Entities.Dwh.FittingConfiguration.undefined);
                SDKManagerPairingHelper.Instance.StartScanForMfiConnectedDevices();
            }
        }

        /// <summary>
        /// The found system is not used here; IsReady is recomputed from the current selection, and
        /// the overridden GoTo makes repeated finds push the selection page only once.
        /// </summary>
        private void Helper_HearingAidFound(IHearingSystem obj)
        {
            IsReady = selectedAiringsAid?.IsComplete ?? false;
            this.GoTo(Constants.PairingViewModelScreenHandler.ChooseDeviceSelectType);
        }

        public BatteryType batteryType => BatteryTypeConnectionHelper.Instance.batteryType;

        public ObservableCollection<IHearingSystem> HearingInstruments => SDKManagerPairingHelper.Instance.HearingInstruments;

        /// <summary>
        /// Looked up again on every access; when no descriptor exists for the page, the text
        /// properties fall back to empty strings, ButtonVisibility to true and Animation to a fresh
        /// default descriptor.
        /// </summary>
        PairingFlowDescriptorPlatformDependent FlowDescriptor => Pairing.GetByPage(PageType);

        public string TitleString => FlowDescriptor?.Title ?? "";

        public string TextString => FlowDescriptor?.Description ?? "";

        /// <summary>
        /// The checks run in a fixed order: authorization, then power state, then MFi pairing
        /// state. For example, an authorized adapter that is powered off yields the
        /// enable-Bluetooth page whatever the MFi state. MFi states not listed lead to the battery
        /// type page.
        /// </summary>
        public static string GetFirstPage()
        {
            if (BluetoothHelper.Instance.Authorization != BluetoothHelperAuthorization.Granted)
            {
                return Constants.PairingViewModelScreenHandler.ConnTypeAllowBluetooth;
            }

            if (BluetoothHelper.Instance.CurrentState != BluetoothHelperState.PoweredOn)
            {
                return Constants.PairingViewModelScreenHandler.ConnTypeEnableBluetooth;
            }

            switch (SDKManagerPairingHelper.Instance.MfiPairingState)
            {
                case MfiPairingState.None:
                    return Constants.PairingViewModelScreenHandler.ChooseTypTurnAidOn;
                case MfiPairingState.PairedNotConnected:
                    return Constants.PairingViewModelScreenHandler.BatteryTypeWaitingForMfiConnected;
                case MfiPairingState.PairedAndConnected:
                    return Constants.PairingViewModelScreenHandler.ChooseTypMfiPairedAndConnected;
                default:
                    return Constants.PairingViewModelScreenHandler.BatteryType;
            }
        }

        internal void ContinueWithoutPairingTrackAction()
        {
            // The current navigation entry is passed along with the tracked action.
            AdobeAnalytics.Action.PairingFlowHANotFoundNoPairing.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
        }

        public string ButtonTextString => FlowDescriptor?.ButtonText ?? "";
        public string ButtonFMATextString => LabelProvider.Get("CC_31");
        public string FMATextString => LabelProvider.Get("CC_30");

        /// <summary>
        /// Pairing starts only if the selection is still in the live instrument list; after
        /// ClosePairing clears that list, an old selection starts nothing.
        /// </summary>
        void SaveAiringAid()
        {
            if (selectedAiringsAid != null && HearingInstruments.Contains(selectedAiringsAid))
            {
                SDKManagerPairingHelper.Instance.StartPairing(selectedAiringsAid);
            }
        }

        public AnimatorDescriptor Animation => FlowDescriptor?.Animation ?? new AnimatorDescriptor("", 0, 0);

        public string SearchAgainButtonText => LabelProvider.Get(Constants.PairingMappers.LabelKey.PF23SearchAgainButton);

        public string TextBluetoothAlert => LabelProvider.Get(Constants.PairingMappers.LabelKey.AL01AllowBluetoothAuthorizationText);
        public string TexDenyAlert => LabelProvider.Get(Constants.PairingMappers.LabelKey.AL02DenyBluetoothAuthorizationText);
        public string TextAllowAlert => LabelProvider.Get(Constants.PairingMappers.LabelKey.AL03AllowBluetoothAuthorizationText);
        public string ErrorCantConnectLabel => LabelProvider.Get(Constants.PairingMappers.LabelKey.PF13UsingTheWrongDevice);
        public string ErrorMessage => LabelProvider.Get(Constants.PairingMappers.LabelKey.PF14SeeThisAppTryOtherDevicesButtonText);
        public string ErrorButtonText => LabelProvider.Get(Constants.PairingMappers.LabelKey.PF15TryOtherDevicesButtonText);

        /// <summary>
        /// The button is shown when no descriptor exists.
        /// </summary>
        public bool ButtonVisibility => FlowDescriptor?.IsButtonVisible ?? true;

        bool _IsReady;

        /// <summary>
        /// Set both by the selection setter and by Helper_HearingAidFound.
        /// </summary>
        public bool IsReady
        {
            get
            {
                return this._IsReady;
            }
            set
            {
                Set(ref this._IsReady, value);
            }
        }

        /// <summary>
        /// Only starts the manufacturer scan; the helper's later state events navigate, for example
        /// ManufacturerScanningStarted leads to the looking-for-device page.
        /// </summary>
        public void StartScan()
        {
            SDKManagerPairingHelper.Instance.StartScanForManufacturer();
        }

        /// <summary>
        /// Stops pairing with the caller's success flag and then detaches the handlers through
        /// OnDestroy. Unlike ClosePairing, it leaves the instrument list and the battery type
        /// untouched.
        /// </summary>
        public void DismissPairingFlow(bool SuccessPairing)
        {
            this.Log($"Page type: {PageType} paired device: {SDKManager.Instance.PairedDevice?.BluetoothName}");
            SDKManagerPairingHelper.Instance.StopPairingProcess(SuccessPairing);
            OnDestroy();
        }

        public RelayCommand ContinueButtonCommand { get; set; }
        /// <summary>
        /// Pages not listed do nothing. The Bluetooth pages only open the system settings;
        /// returning from them is handled by the Bluetooth state handler when the adapter powers
        /// on.
        /// </summary>
        private void ContinueButtonCommandAction()
        {
            switch (PageType)
            {
                case Constants.PairingViewModelScreenHandler.ConnTypeAllowBluetooth:
                case Constants.PairingViewModelScreenHandler.ConnTypeEnableBluetooth:
                    AppInfo.ShowSettingsUI();
                    break;
                case Constants.PairingViewModelScreenHandler.ChooseDeviceSelectType:
                    // The action is tracked before SaveAiringAid, so it is recorded even when
                    // pairing does not start.
                    AdobeAnalytics.Action.PairingFlowSelectHAContinue.Track(NavigationViewModel?.NavigationStack?.LastOrDefault(), null, GetStateParameters());
                    SaveAiringAid();
                    break;
                case Constants.PairingViewModelScreenHandler.ErrorTurnAidOn:
                    StartScan();
                    break;
                case Constants.PairingViewModelScreenHandler.ChooseTypTurnAidOn:
                    AdobeAnalytics.Action.PairingFlowTurnOnHAContinue.Track(NavigationViewModel?.NavigationStack?.LastOrDefault(), null, GetStateParameters());
                    GoTo(Constants.PairingViewModelScreenHandler.LookingForDevice);
                    break;
                case Constants.PairingViewModelScreenHandler.ChooseTypMfiPairedAndConnected:
                    StartScan();
                    break;
            }
        }

        public override void GoTo(string destId, NavigationType navigationType = NavigationType.Push, string pageEntryPoint = "", params object[] parameters)
        {
            // Skipping a destination equal to the current page keeps states that share a page,
            // such as PairingInProgress and Connecting, from pushing it twice.
            if (PageType == destId) return;

            base.GoTo(destId, navigationType, pageEntryPoint, parameters);
        }

        /// <summary>
        /// Only tracks an analytics action for the current page; it neither stops pairing nor
        /// navigates, and pages not listed record nothing.
        /// </summary>
        public void CloseButtonCommandAction()
        {
            switch (PageType)
            {
                case Constants.PairingViewModelScreenHandler.ErrorTurnAidOn:
                    AdobeAnalytics.Action.PairingFlowHANotFoundClose.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                    break;
                case Constants.PairingViewModelScreenHandler.ChooseDeviceSelectType:
                    AdobeAnalytics.Action.PairingFlowSelectHAClose.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                    break;
                case Constants.PairingViewModelScreenHandler.ConnTypeAllowBluetooth:
                case Constants.PairingViewModelScreenHandler.ConnTypeEnableBluetooth:
                    AdobeAnalytics.Action.PairingFlowTurnOnBTClose.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                    break;
                case Constants.PairingViewModelScreenHandler.LookingForDevice:
                    AdobeAnalytics.Action.PairingFlowLookingForHAClose.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                    break;
                case Constants.PairingViewModelScreenHandler.Retrieving:
                    AdobeAnalytics.Action.PairingFlow_DeviceTypeRetrievingHAInfoClose.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                    break;
                case Constants.PairingViewModelScreenHandler.ChooseTypTurnAidOn:
                    AdobeAnalytics.Action.PairingFlowTurnOnHAClose.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                    break;
                case Constants.PairingViewModelScreenHandler.Connecting:
                    AdobeAnalytics.Action.PairingFlow_DeviceTypeConnectiongToHAClose.Track(NavigationViewModel?.NavigationStack?.LastOrDefault(), null, GetStateParameters());
                    break;
            }
        }


        public RelayCommand SearchAgainButtonCommand { get; set; }
        /// <summary>
        /// On both listed pages the flow is reset through ClosePairing and then restarted at the
        /// literal start destination; other pages ignore the command.
        /// </summary>
        void SearchAgainButtonCommandAction()
        {
            switch (PageType)
            {
                case Constants.PairingViewModelScreenHandler.ErrorTurnAidOn:
                    AdobeAnalytics.Action.PairingFlowHANotFoundTryAgain.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                    ClosePairing();
                    GoTo("pairing_start_flow");
                    break;
                case Constants.PairingViewModelScreenHandler.ChooseDeviceSelectType:
                    AdobeAnalytics.Action.PairingFlowSelectHASearchAgain.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
                    ClosePairing();
                    GoTo("pairing_start_flow");
                    break;
            }
        }

        /// <summary>
        /// The success flag passed to the helper is true only when the current page is the success
        /// screen. Clearing the list and setting the battery type to Undefined also affects every
        /// other reader of these singletons.
        /// </summary>
        public void ClosePairing()
        {
            MyStorageManager.PairingFlowEnded();
            SDKManagerPairingHelper.Instance.StopPairingProcess(PageType == Constants.PairingViewModelScreenHandler.SuccessfullyConnected);
            SDKManagerPairingHelper.Instance.HearingInstruments.Clear();
            BatteryTypeConnectionHelper.Instance.batteryType = BatteryType.Undefined;
        }

        /// <summary>
        /// Several helper states share a page: both scan starts go to looking-for-device, and four
        /// different failures go to the generic error page, while unsupported firmware has its own
        /// page. States not listed are ignored.
        /// </summary>
        private void Helper_HelperStateChanged(SDKManagerPairingHelperState state)
        {
            this.Log($"Helper_HelperStateChanged {state}");
            switch (state)
            {
                case SDKManagerPairingHelperState.ManufacturerScanningStarted:
                case SDKManagerPairingHelperState.HearingSystemScanStarted:
                    GoTo(Constants.PairingViewModelScreenHandler.LookingForDevice);
                    break;
                case SDKManagerPairingHelperState.HearingSystemPairingWaitingForBoot:
                    GoTo(Constants.PairingViewModelScreenHandler.BootingHa);
                    break;
                case SDKManagerPairingHelperState.HearingSystemPairingInProgress:
                case SDKManagerPairingHelperState.HearingSystemConnecting:
                    GoTo(Constants.PairingViewModelScreenHandler.Connecting);
                    break;
                case SDKManagerPairingHelperState.HearingSystemConnected:
                    // Called before ClosePairing, which sets the battery type to Undefined.
                    BatteryTypeConnectionHelper.Instance.SavebatteryType();
                    // The stop is reported with the page current at the time of closing, which is
                    // the success screen, because navigation happens before ClosePairing.
                    GoTo(Constants.PairingViewModelScreenHandler.SuccessfullyConnected);
                    ClosePairing();
                    break;
                case SDKManagerPairingHelperState.HearingSystemFailedFirmwareUnsupported:
                    GoTo(Constants.PairingViewModelScreenHandler.FirmwareUnsupported);
                    break;
                case SDKManagerPairingHelperState.ManufacturerScanningTimedOut:
                case SDKManagerPairingHelperState.HearingSystemPairingFailed:
                case SDKManagerPairingHelperState.HearingSystemDisconnected:
                case SDKManagerPairingHelperState.HearingSystemConnectionFailed:
                    GoTo(Constants.PairingViewModelScreenHandler.Error);
                    break;
            }
        }

        /// <summary>
        /// Power-on matters only on the enable-Bluetooth page, where it restarts the flow from the
        /// start destination. Power-off from any other page moves to that page, and other states
        /// are ignored.
        /// </summary>
        private void Instance_BluetoothHelperStateChanged(BluetoothHelperState state)
        {
            this.Log($"BT_Helper_HelperStateChanged {state}");

            if (PageType == Constants.PairingViewModelScreenHandler.ConnTypeEnableBluetooth && state == BluetoothHelperState.PoweredOn)
            {
                ClosePairing();
                GoTo("pairing_start_flow");
            }
            else if (state == BluetoothHelperState.PoweredOff)
            {
                GoTo(Constants.PairingViewModelScreenHandler.ConnTypeEnableBluetooth);
            }
        }

        /// <summary>
        /// This undoes Init's subscriptions. The helpers are singletons that outlive this view
        /// model, so handlers left attached would keep navigating on its behalf.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            SDKManagerPairingHelper.Instance.HearingAidFound -= Helper_HearingAidFound;
            SDKManagerPairingHelper.Instance.HelperStateChanged -= Helper_HelperStateChanged;
            BluetoothHelper.Instance.BluetoothHelperStateChanged -= Instance_BluetoothHelperStateChanged;
        }
    }
}
