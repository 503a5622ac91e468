/*
 * Lets the user choose the hearing system's battery type during pairing. The titles and texts come
 * from the pairing flow descriptor for this page and from labels. Continue works only once a type
 * other than NONE is chosen: it tracks the action, stores the type in BatteryTypeConnectionHelper
 * and pushes the page descriptor passed as the first navigation parameter. Bluetooth and pairing
 * helper events can move the flow to other pages, and DetachEvents removes both handlers.
 */
using System;
using System.Linq;
using Telriria.AdobeAnalytics;
using Telriria.Helpers;
using Telriria.MVVM;
using Telriria.NavigationModel;
using Telriria.Providers;
using BluetoothHelperComponent;
using GalaSoft.MvvmLight.Command;
using SdkManager;

namespace Telriria.ViewModels
{
    public class SelectHaBatteryTypeViewModel : MyBaseViewModel
    {

        private string PageType => "pairing_select_battery_type";
        private PairingFlowDescriptorPlatformDependent FlowDescriptor => FlowDescriptorProvider.Pairing.GetByPage(PageType);

        public string TextHaInterchangeable => LabelProvider.Get("PF_41");

        public string TextHaRechargeable => LabelProvider.Get("PF_42");

        public string TitleString => FlowDescriptor.Title;

        public string TextString => FlowDescriptor.Description;

        public string ButtonTextString => FlowDescriptor.ButtonText;

        public BatteryType _BatteryType;
        public BatteryType BatteryType
        {
            get => _BatteryType;
            set => this.SetProperty(ref _BatteryType, value);
        }

        public SelectHaBatteryTypeViewModel() : base()
        {
            ContinueButtonCommand = new RelayCommand(ContinueButtonCommandAction);
            // Stays subscribed until DetachEvents removes the handler.
            BluetoothHelper.Instance.BluetoothHelperStateChanged += Instance_BluetoothHelperStateChanged;
        }

        public void Init()
        {
            // The pairing-state handler is attached only when the next page is the boot wait.
            // Removing it before adding it stops repeated Init calls from subscribing twice.
            if (IsTrustedBondPhase)
            {
                SDKManagerPairingHelper.Instance.HelperStateChanged -= Helper_HelperStateChanged;
                SDKManagerPairingHelper.Instance.HelperStateChanged += Helper_HelperStateChanged;
            }
        }

        private void Helper_HelperStateChanged(SDKManagerPairingHelperState state)
        {
            this.Log($"Helper_HelperStateChanged {state}");

            // Either pairing in progress or connecting moves the flow on to the connecting page.
            if (state == SDKManagerPairingHelperState.HearingSystemPairingInProgress ||
                state == SDKManagerPairingHelperState.HearingSystemConnecting)
            {
                GoTo("pairing_connecting");
            }
        }

        private void Instance_BluetoothHelperStateChanged(BluetoothHelperState state)
        {
            if (state == BluetoothHelperState.DeviceConnectedBondBlocking)
                GoTo("pairing_enable_bluetooth");
        }


        public RelayCommand ContinueButtonCommand { get; set; }

        private void ContinueButtonCommandAction()
        {

            // While NONE is still selected, the button does nothing.
            if (BatteryType != BatteryType.NONE)
            {
                var action = AdobeAnalytics.Action.PairingFlowSelectBatteryTypeContinue;

                action.Track(NavigationViewModel?.NavigationStack?.LastOrDefault(), null, GetStateParameters());

                BatteryTypeConnectionHelper.Instance.batteryType = BatteryType;

                GoTo(NextPage, NavigationType.Push);
            }
        }

        /// <summary>
        /// Throws when the top entry's first parameter is not a NavigationDescriptor, so every
        /// navigation to this page must pass the next page.
        /// </summary>
        NavigationDescriptor NextPage
        {
            get
            {
                if (!(NavigationViewModel.NavigationStack?.LastOrDefault()?.Parameters?.FirstOrDefault() is NavigationDescriptor descriptor))
                    throw new Exception("You need to pass the next page as input param when navigating");

                return descriptor;
            }
        }

        /// <summary>
        /// This reads NextPage, so it throws under the same condition.
        /// </summary>
        bool IsTrustedBondPhase
        {
            get => NextPage?.Destination == "pairing_waiting_for_boot";
        }

        protected override void DetachEvents()
        {
            base.DetachEvents();
            BluetoothHelper.Instance.BluetoothHelperStateChanged -= Instance_BluetoothHelperStateChanged;
            SDKManagerPairingHelper.Instance.HelperStateChanged -= Helper_HelperStateChanged;
        }
    }
}
