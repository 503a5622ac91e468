/*
 * Backs the pairing-benefits screen: pairing navigates into the pairing flow, while skipping
 * records the flow as ended and dismisses the screen.
 */
using System;
using BluetoothHelperComponent;

namespace Telriria.ViewModels
{
    public class PairingBenefitsViewModel : MyBaseViewModel
    {
        public Action Dismiss;

        public PairingBenefitsViewModel()
        {
        }

        public string MainTitle { get => LabelProvider.Get("PF_53"); }
        public string TrackLabel { get => LabelProvider.Get("PF_54"); }
        public string ProgramsLabel { get => LabelProvider.Get("PF_55"); }
        public string ControlsLabel { get => LabelProvider.Get("PF_56"); }
        public string PairButtonLabel { get => LabelProvider.Get("PF_57"); }
        public string SkipButtonLabel { get => LabelProvider.Get("PF_58"); }

        public void PairAction()
        {
            // While Bluetooth authorization is still unknown, navigation waits for the first state
            // update after monitoring starts; otherwise it starts at once.
            if (BluetoothHelper.Instance.Authorization == BluetoothHelperAuthorization.Unknown)
            {
                BluetoothHelper.Instance.BluetoothHelperStateChanged += BluetoothUpdated;
                BluetoothHelper.Instance.StartMonitoringState();
            }
            else
            {
                StartPairingFlow();
            }
        }

        private void BluetoothUpdated(BluetoothHelperState obj)
        {
            // Unsubscribes first so later state changes do not start the flow again; the flow
            // starts whatever the new state is.
            BluetoothHelper.Instance.BluetoothHelperStateChanged -= BluetoothUpdated;
            StartPairingFlow();
        }

        private void StartPairingFlow()
        {
            GoTo("pairing_start_flow");
        }

        public void SkipAction()
        {
            // The flow is recorded as ended before Dismiss is invoked, and Dismiss may be null.
            MyStorageManager.PairingFlowEnded();
            Dismiss?.Invoke();
        }
    }
}
