/*
 * Drives a pairing attempt through the connection manager and reports progress via State and
 * OnPairingStateChanged. Pair resolves the managers if the constructor's async Initialize has not
 * finished, subscribes to discovery and trusted-bond events, sets Pairing, waits for the radio
 * when it is off, and then hands off to the subclass's OnPrePair. The result arrives later in
 * ConnectionManager_DiscoverStateChanged. On a failed or complete idle status it detaches both
 * handlers and sets PairingFailed or PairingCompleted, storing the paired system on BaseSDKManager
 * on success.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Common;
using BLE;
using Model;
using System.Threading;
using SdkManager;
using IHearingSystem = SdkManager.IHearingSystem;

namespace Dranoza.Sdk
{
    public abstract class BaseGnPairer : IDevicePairer
    {
        /// <summary>
        /// Idle statuses that end pairing as failed. Any other status except OkCompleteSystem leaves the
        /// handlers attached and the state unchanged.
        /// </summary>
        internal static readonly ConnectionManagerDiscoverIdleStatus[] FailedStatuses =
                {
                      ConnectionManagerDiscoverIdleStatus.FailedBluetoothOff
                    , ConnectionManagerDiscoverIdleStatus.FailedNoPairedHIs
                    , ConnectionManagerDiscoverIdleStatus.FailedUnsupportedHIs
                    , ConnectionManagerDiscoverIdleStatus.FailedIncompleteSystem
                    , ConnectionManagerDiscoverIdleStatus.FailedTrustedBondCreation
                    , ConnectionManagerDiscoverIdleStatus.FailedNoTrustedBondInformation
                    , ConnectionManagerDiscoverIdleStatus.FailedTrustedBondEstablishment
                    , ConnectionManagerDiscoverIdleStatus.FailedTrustedBondAborted
                    , ConnectionManagerDiscoverIdleStatus.FailedUnexpectedError
                    , ConnectionManagerDiscoverIdleStatus.FailedTimeout
                };

        /// <summary>
        /// Being async void, this cannot be awaited by the constructor, so both fields may still be
        /// null when Pair runs; Pair therefore resolves them again with `??`.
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
        /// <summary>
        /// WaitForBleActivation replaces this on each call, and BLEManager_OnStateChanged sets
        /// whichever instance is current.
        /// </summary>
        ManualResetEvent Mre;

        bool IDevicePairer.IsPairingInProcess { get; }

        PairingState _State = PairingState.NotPairing;
        public event Action<PairingState> OnPairingStateChanged;
        /// <summary>
        /// The setter ignores equal values, so subscribers see only transitions: setting Pairing
        /// twice raises the event once.
        /// </summary>
        public PairingState State
        {
            get
            {
                return _State;
            }
            protected set
            {
                if (_State == value) return;
                _State = value;
                OnPairingStateChanged?.Invoke(value);
            }
        }

        public void AbortPairing()
        {
            // Not in use

        }

        public virtual async void Pair(IHearingSystem hearingDevice)
        {
            ConnectionManager = ConnectionManager ?? await Singleton.Get<IConnectionManager>();
            BLEManager = BLEManager ?? await Singleton.Get<IBLEManager>();

            // Removing before adding leaves exactly one subscription when Pair is called again;
            // removing a handler that is not attached has no effect on a C# event.
            ConnectionManager.DiscoverStateChanged -= ConnectionManager_DiscoverStateChanged;
            ConnectionManager.DiscoverStateChanged += ConnectionManager_DiscoverStateChanged;

            ConnectionManager.TrustedBondPhaseChanged -= ConnectionManager_TrustedBondPhaseChanged;
            ConnectionManager.TrustedBondPhaseChanged += ConnectionManager_TrustedBondPhaseChanged;

            // `as` yields null for any other IHearingSystem type, and the success path then
            // substitutes a new Mfi system.
            HearingDevice = hearingDevice as GnHearingSystem;

            State = PairingState.Pairing;

            // Only an Off radio state triggers the wait; On continues straight to OnPrePair.
            if (BLEManager.State == BLEState.Off)
            {
                LogUtils.SdkLog(this, "Waiting for Ble Activation");
                var waitForActivation = await WaitForBleActivation();

                if (!waitForActivation)
                {
                    this.State = PairingState.PairingFailed;
                    return;
                }
            }


            // Success is not set here. It arrives later through DiscoverStateChanged with an
            // OkCompleteSystem idle status.
            var initPrepair = await OnPrePair(HearingDevice);

            if (!initPrepair)
            {
                this.State = PairingState.PairingFailed;
                return;
            }
        }

        /// <summary>
        /// A false result fails pairing at once. A true result means the outcome will arrive
        /// through the discovery events.
        /// </summary>
        protected abstract Task<bool> OnPrePair(GnHearingSystem hearingDevice);

        protected Task<bool> WaitForBleActivation()
        {
            // When the radio is already on, this skips the thread-pool task and the event
            // subscription.
            if (BLEManager.State == BLEState.On) return Task.FromResult(true);

            // WaitOne blocks, so it runs on a pool thread rather than on the caller's thread.
            return Task.Run(() =>
            {
                Mre = new ManualResetEvent(false);
                // Mre is assigned before subscribing, so the handler always finds an event to set.
                BLEManager.OnStateChanged += BLEManager_OnStateChanged;
                // Waits at most 2000 ms for an On notification. The result of the wait does
                // not change the value returned.
                var signaled = Mre.WaitOne(2000);
                BLEManager.OnStateChanged -= BLEManager_OnStateChanged;
                return true;
            });
        }

        private void BLEManager_OnStateChanged(BLEState state)
        {
            LogUtils.SdkLog(this, $"BLEManager State: {state}");
            // Only On releases the waiter, so other transitions are just logged.
            if (state != BLEState.On) return;
            Mre?.Set();
        }

        /// <summary>
        /// FailedStatuses is checked before OkCompleteSystem. The discoverState argument is only
        /// logged and never decides the outcome.
        /// </summary>
        protected virtual void ConnectionManager_DiscoverStateChanged(ConnectionManagerDiscoverState discoverState, ConnectionManagerDiscoverIdleStatus discoverIdleStatus)
        {
            LogUtils.SdkLog(this, $"DiscoverState: {discoverState} \t DiscoverIdleStatus: {discoverIdleStatus}");
            if (FailedStatuses.Contains(discoverIdleStatus))
            {
                ConnectionManager.DiscoverStateChanged -= ConnectionManager_DiscoverStateChanged;
                ConnectionManager.TrustedBondPhaseChanged -= ConnectionManager_TrustedBondPhaseChanged;
                State = PairingState.PairingFailed;
            }
            else if (discoverIdleStatus == ConnectionManagerDiscoverIdleStatus.OkCompleteSystem)
            {
                ConnectionManager.DiscoverStateChanged -= ConnectionManager_DiscoverStateChanged;
                ConnectionManager.TrustedBondPhaseChanged -= ConnectionManager_TrustedBondPhaseChanged;
                // PairedDevice is assigned before State changes, so subscribers reacting to
                // PairingCompleted can already read it.
                BaseSDKManager.Instance.PairedDevice = HearingDevice ?? new GnHearingSystem(PairingType.Mfi);
                State = PairingState.PairingCompleted;
            }
        }



        /// <summary>
        /// Every phase other than TrustedConnected is only logged.
        /// </summary>
        private void ConnectionManager_TrustedBondPhaseChanged(ConnectionManagerTrustedBondPhase trustedBondPhase)
        {
            LogUtils.SdkLog(this, $"TrustedBondPhase: {trustedBondPhase}");
            // A failed trusted bond ends discovery with one of FailedStatuses. A completed bond
            // returns the state to Pairing while discovery finishes.
            if (trustedBondPhase == ConnectionManagerTrustedBondPhase.TrustedConnected)
            {
                State = PairingState.Pairing;
            }

        }
    }
}
