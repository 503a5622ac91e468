/*
 * Combines the paired device, the control center configuration, the Bluetooth state and the
 * pairing helper's state into one reconnection state, and starts reconnection to the paired
 * hearing system. A lazily created shared instance subscribes to pairing state changes in its
 * constructor and republishes a freshly computed state to its own subscribers, and new subscribers
 * get the current state at once. Reconnect checks the control center and Bluetooth first and
 * publishes the computed state when it stops there; otherwise it asks the pairing helper to
 * connect on the UI thread.
 */
using System;
using BluetoothHelperComponent;
using SdkManager;

namespace Telriria.Helpers
{
    /// <summary>
    /// This class manages the reconnection stategy with the HS,
    /// taking into account whether the control center is available.
    /// </summary>
    public class SDKManagerReconnectionHelper
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode builds the shared instance on the first read of
        /// Instance, thread-safely, so that instance's constructor subscribes to the pairing helper
        /// once.
        /// </summary>
        private static readonly Lazy<SDKManagerReconnectionHelper> lazy =
        new Lazy<SDKManagerReconnectionHelper>(() => new SDKManagerReconnectionHelper());

        public static SDKManagerReconnectionHelper Instance { get { return lazy.Value; } }

        /// <summary>
        /// True when the configuration provider reports the control center item as not hidden; this
        /// value gates both Reconnect and the computed state.
        /// </summary>
        bool IsControlCenterDisabled {get { return !Providers.AppConfigurationProvider.Instance.IsHidden(Providers.AppConfigurationItemKey.ControlCenter); } }

        public event Action<ReconnectionHelperState> ReconnectionHelperStateChanged
        {
            add
            {
                // The new handler is called with the current state before being added, so a
                // subscriber does not wait for the next change to learn the state; a null handler
                // is skipped here and adding null to the event leaves it unchanged.
                value?.Invoke(CurrentReconnectionHelperState); // Let's send event as soon as register
                _ReconnectionHelperStateChanged += value;
            }

            remove
            {
                _ReconnectionHelperStateChanged -= value;
            }
        }

        /// <summary>
        /// Backing delegate list, raised directly inside the class so the add accessor's immediate
        /// call to a new subscriber is not repeated.
        /// </summary>
        private event Action<ReconnectionHelperState> _ReconnectionHelperStateChanged;

        public SDKManagerReconnectionHelper()
        {
            // This lambda is not unsubscribed anywhere in this class.
            SDKManagerPairingHelper.Instance.HelperStateChanged += (SDKManagerPairingHelperState helperState) =>
            {
                this.Log($"HelperStateChanged {helperState}");
                // Each group of cases publishes the same thing, the state recomputed from all
                // sources, so helperState only decides whether to publish;
                // ManufacturerScanningTimedOut, HearingSystemPairingFailed and any value not
                // listed publish nothing.
                switch (helperState)
                {
                    case SDKManagerPairingHelperState.Idle:
                    case SDKManagerPairingHelperState.ManufacturerScanningStarted:
                    case SDKManagerPairingHelperState.ManufacturerScanningStopped:
                    case SDKManagerPairingHelperState.ManufacturerSelectedNotMFi:
                    case SDKManagerPairingHelperState.ManufacturerSelectedMFiNotPaired:
                    case SDKManagerPairingHelperState.ManufacturerSelectedMFiPaired:
                    case SDKManagerPairingHelperState.HearingSystemScanStarted:
                    case SDKManagerPairingHelperState.HearingSystemScanStopped:
                    case SDKManagerPairingHelperState.HearingSystemPairingInProgress:
                    case SDKManagerPairingHelperState.HearingSystemPairingWaitingForBoot:
                    case SDKManagerPairingHelperState.HearingSystemPairingCompleted:
                    case SDKManagerPairingHelperState.HearingSystemPairingForgotten:
                        _ReconnectionHelperStateChanged?.Invoke(CurrentReconnectionHelperState);
                        break;

                    case SDKManagerPairingHelperState.HearingSystemConnecting:
                        _ReconnectionHelperStateChanged?.Invoke(CurrentReconnectionHelperState);
                        break;

                    case SDKManagerPairingHelperState.HearingSystemConnectedRight:
                    case SDKManagerPairingHelperState.HearingSystemConnectedLeft:
                        _ReconnectionHelperStateChanged?.Invoke(CurrentReconnectionHelperState);
                        break;

                    case SDKManagerPairingHelperState.HearingSystemConnected:
                        _ReconnectionHelperStateChanged?.Invoke(CurrentReconnectionHelperState);
                        break;

                    case SDKManagerPairingHelperState.HearingSystemConnectedWhileCharging:
                        _ReconnectionHelperStateChanged?.Invoke(CurrentReconnectionHelperState);
                        break;

                    case SDKManagerPairingHelperState.HearingSystemDisconnected:
                    case SDKManagerPairingHelperState.HearingSystemConnectionFailed:
                    case SDKManagerPairingHelperState.HearingSystemFailedFirmwareUnsupported:
                        _ReconnectionHelperStateChanged?.Invoke(CurrentReconnectionHelperState);
                        break;

                    case SDKManagerPairingHelperState.HearingSystemUnusable:
                        _ReconnectionHelperStateChanged?.Invoke(CurrentReconnectionHelperState);
                        break;

                    case SDKManagerPairingHelperState.ManufacturerScanningTimedOut:
                    case SDKManagerPairingHelperState.HearingSystemPairingFailed:
                        break;
                }
            };
        }

        /// <summary>
        /// Reconnect to the paired HS
        /// </summary>
        /// <param name="useTimeout">True if we want to timeout the connection (as default is forever with our SDK), False otherwise </param>
        public void Reconnect(bool useTimeout = false)
        {
            this.Log("Reconnect");

            // When the check is true it has already published the current state, Forbidden unless
            // no device is paired, so returning is enough.
            if (CheckControlCenterDisabled())
                return;
            
            // Bluetooth not ON, we don't try to connect
            if (BluetoothHelper.Instance.CurrentState != BluetoothHelperState.On)
            {
                // Subscribers are told the current state, here BluetoothNotEnabled unless no
                // device is paired or the control center check applies first.
                _ReconnectionHelperStateChanged?.Invoke(CurrentReconnectionHelperState);
                return;
            }

            // The connect request goes through the SDK's UI thread runner; the connection progress
            // that follows reaches subscribers through the pairing state events handled in the
            // constructor.
            SdkManager.UiThreadRunner.Run(() =>
            {
                SDKManagerPairingHelper.Instance.ConnectToPairedHearingSystem(useTimeout);
            });
        }

        /// <summary>
        /// Checks run in fixed priority: no paired device, then control center, then Bluetooth,
        /// then the pairing state; e.g. with no paired device and Bluetooth off the result is
        /// NoPairedHearingSystem.
        /// </summary>
        public ReconnectionHelperState CurrentReconnectionHelperState
        {
            get
            {
                if (SDKManager.Instance.PairedDevice == null)
                    return ReconnectionHelperState.NoPairedHearingSystem;

                if (IsControlCenterDisabled)
                    return ReconnectionHelperState.Forbidden;
                                
                if (BluetoothHelper.Instance.CurrentState != BluetoothHelperState.On)
                    return ReconnectionHelperState.BluetoothNotEnabled;
                
                // Default for any pairing state not matched below, such as Idle or the scanning
                // and pairing states.
                var reconnectionHelperState = ReconnectionHelperState.NotConnected;

                switch (SDKManagerPairingHelper.Instance.State)
                {
                    case SDKManagerPairingHelperState.HearingSystemConnected:
                        reconnectionHelperState = ReconnectionHelperState.Connected;
                        break;
                    case SDKManagerPairingHelperState.HearingSystemConnectedWhileCharging:
                        reconnectionHelperState = ReconnectionHelperState.ConnectedWhileCharging;
                        break;
                    case SDKManagerPairingHelperState.HearingSystemConnecting:
                        reconnectionHelperState = ReconnectionHelperState.Connecting;
                        break;
                    case SDKManagerPairingHelperState.HearingSystemConnectedLeft:
                    case SDKManagerPairingHelperState.HearingSystemConnectedRight:
                        // One connected side counts as Connecting while the pairing helper still
                        // reports a connection in progress and as NotConnected once it has
                        // stopped, so a single side is never reported as Connected.
                        if (SDKManagerPairingHelper.Instance.IsConnectionInProgress())
                        {
                            reconnectionHelperState = ReconnectionHelperState.Connecting;
                        }
                        else
                        {
                            reconnectionHelperState = ReconnectionHelperState.NotConnected;
                        }
                        break;
                    case SDKManagerPairingHelperState.HearingSystemDisconnected:
                        reconnectionHelperState = ReconnectionHelperState.NotConnected;
                        break;

                    // Failure cases
                    case SDKManagerPairingHelperState.HearingSystemConnectionFailed:
                    // An unsupported firmware failure is reported the same as a plain connection
                    // failure.
                    case SDKManagerPairingHelperState.HearingSystemFailedFirmwareUnsupported:
                        reconnectionHelperState = ReconnectionHelperState.Failed;
                        break;
                    case SDKManagerPairingHelperState.HearingSystemUnusable:
                        reconnectionHelperState = ReconnectionHelperState.Unusable;
                        break;
                }

                return reconnectionHelperState;
            }
        }

        /// <summary>
        /// Check if control center is currently disabled
        /// </summary>
        /// <returns> True if control center is disabled, false otherwise </returns>
        public bool CheckControlCenterDisabled()
        {
            // Publishing before returning true means subscribers have the current state before the
            // caller stops; when the check is false nothing is published.
            if (IsControlCenterDisabled)
            {
                _ReconnectionHelperStateChanged?.Invoke(CurrentReconnectionHelperState);
                return true;
            }

            return false;
        }
    }
}
