using System;
using System.Linq;
using System.Threading.Tasks;

using Common;
using BLE;
using Model;
using System.Threading;
using SdkManager;

namespace Dranoza.Sdk
{
    public abstract class BaseGnPairer : IDevicePairer
    {
        /// <summary>
        /// Idle statuses that end pairing as failed. Any other status except Success leaves the
        /// handlers attached and the state unchanged.
        /// </summary>
        internal static readonly ConnectionManagerDiscoverIdleStatus[] FailedStatuses =
                {
                      ConnectionManagerDiscoverIdleStatus.BondingTimeout
                    , ConnectionManagerDiscoverIdleStatus.BondingFailed
                    , ConnectionManagerDiscoverIdleStatus.ConnectionFailedControlPoint
                    , ConnectionManagerDiscoverIdleStatus.ConnectionFailedStartTransfer
                    , ConnectionManagerDiscoverIdleStatus.HIAccessoryNotBonded
                    , ConnectionManagerDiscoverIdleStatus.HIAccessoryNotConnected
                    , ConnectionManagerDiscoverIdleStatus.ProtocolError
                    , ConnectionManagerDiscoverIdleStatus.VulkanHandShakeFailed
                    , ConnectionManagerDiscoverIdleStatus.VulkanUnknownError
                    , ConnectionManagerDiscoverIdleStatus.VulkanNotTimeTrusted
                };

        /// <summary>
        /// This is async void and is started from the constructor. ConnectionManager and BLEManager
        /// stay null until both Singleton lookups complete, and any exception here is not
        /// observable by the caller.
        /// </summary>
        protected virtual async void Initialize()
        {
            ConnectionManager = await Singleton.Get<IConnectionManager>();
            BLEManager = await Singleton.Get<IBLEManager>();
        }

        internal BaseGnPairer()
        {
            this.Initialize();
        }

        protected IConnectionManager ConnectionManager;
        protected IBLEManager BLEManager;
        protected GnHearingSystem HearingDevice;
        ManualResetEvent Mre;

        /// <summary>
        /// Explicit implementation with no setter, so it always reports the default value false.
        /// </summary>
        bool IDevicePairer.IsPairingInProcess { get; }

        PairingState _State = PairingState.NotInPairingProcess;
        public event Action<PairingState> OnPairingStateChanged;
        public PairingState State
        {
            get
            {
                return _State;
            }
            protected set
            {
                // Setting the same state again raises no event, so listeners only see actual
                // transitions.
                if (_State == value) return;
                _State = value;
                OnPairingStateChanged?.Invoke(value);
            }
        }

        public void AbortPairing()
        {
            // Not in use

        }

        /// <summary>
        /// Removing each handler before adding it keeps repeated Pair calls from subscribing twice.
        /// Without that, every event would fire the handlers again.
        /// </summary>
        public virtual async void Pair(IHearingSystem hearingDevice)
        {
            ConnectionManager.DiscoverStateChanged -= ConnectionManager_DiscoverStateChanged;
            ConnectionManager.DiscoverStateChanged += ConnectionManager_DiscoverStateChanged;

            ConnectionManager.TrustedBondPhaseChanged -= ConnectionManager_TrustedBondPhaseChanged;
            ConnectionManager.TrustedBondPhaseChanged += ConnectionManager_TrustedBondPhaseChanged;

            HearingDevice = hearingDevice as GnHearingSystem;

            State = PairingState.Discovering;

            // Only an Unknown radio state triggers the wait. Any other state that is not PoweredOn
            // continues straight to OnPrePair.
            if (BLEManager.State == BLEState.Unknown)
            {
                LogUtils.SdkLog(this, "Waiting for Ble Activation");
                var waitForActivation = await WaitForBleActivation();

                if (!waitForActivation)
                {
                    this.State = PairingState.PairingFailed;
                    return;
                }
            }


            // Success is not set here. It arrives later through DiscoverStateChanged with a
            // Success idle status.
            var initPrepair = await OnPrePair(HearingDevice);

            if (!initPrepair)
            {
                this.State = PairingState.PairingFailed;
                return;
            }
        }

        protected abstract Task<bool> OnPrePair(GnHearingSystem hearingDevice);

        protected Task<bool> WaitForBleActivation()
        {
            if (BLEManager.State == BLEState.PoweredOn) return Task.FromResult(true);

            // The blocking wait runs on a pool thread so the caller's thread is not held. The
            // handler is removed afterwards whether or not the event was signaled.
            return Task.Run(() =>
            {
                Mre = new ManualResetEvent(false);
                BLEManager.OnStateChanged += BLEManager_OnStateChanged;
                // Waits at most 2000 ms for a PoweredOn notification. The result of the wait does
                // not change the value returned.
                var signaled = Mre.WaitOne(2000);
                BLEManager.OnStateChanged -= BLEManager_OnStateChanged;
                return true;
            });
        }

        private void BLEManager_OnStateChanged(BLEState state)
        {
            LogUtils.SdkLog(this, $"BLEManager State: {state}");
            // Only PoweredOn releases the waiter, so other transitions are just logged.
            if (state != BLEState.PoweredOn) return;
            Mre?.Set();
        }

        protected virtual void ConnectionManager_DiscoverStateChanged(ConnectionManagerDiscoverState discoverState, ConnectionManagerDiscoverIdleStatus discoverIdleStatus)
        {
            LogUtils.SdkLog(this, $"DiscoverState: {discoverState} \t DiscoverIdleStatus: {discoverIdleStatus}");
            // On both a terminal failure and success, both handlers are detached so that later
            // discovery events do not move the state again.
            if (FailedStatuses.Contains(discoverIdleStatus))
            {
                ConnectionManager.DiscoverStateChanged -= ConnectionManager_DiscoverStateChanged;
                ConnectionManager.TrustedBondPhaseChanged -= ConnectionManager_TrustedBondPhaseChanged;
                State = PairingState.PairingFailed;
            }
            else if (discoverIdleStatus == ConnectionManagerDiscoverIdleStatus.Success)
            {
                ConnectionManager.DiscoverStateChanged -= ConnectionManager_DiscoverStateChanged;
                ConnectionManager.TrustedBondPhaseChanged -= ConnectionManager_TrustedBondPhaseChanged;
                // If the device passed to Pair was not a GnHearingSystem, a new Mfi-type system is
                // recorded as the paired device instead.
                BaseSDKManager.Instance.PairedDevice = HearingDevice ?? new GnHearingSystem(PairingType.Mfi);
                State = PairingState.PairingSucceded;
            }
        }



        private void ConnectionManager_TrustedBondPhaseChanged(ConnectionManagerTrustedBondPhase trustedBondPhase)
        {
            LogUtils.SdkLog(this, $"TrustedBondPhase: {trustedBondPhase}");
            // A failed trusted bond sets BondingFailed but keeps the handlers attached. A
            // completed bond returns the state to Discovering while discovery finishes.
            if (trustedBondPhase == ConnectionManagerTrustedBondPhase.Failed)
            {
                State = PairingState.BondingFailed;
            }

            else if (trustedBondPhase == ConnectionManagerTrustedBondPhase.Completed)
            {
                State = PairingState.Discovering;
            }

        }
    }
}
