/*
 * Connects the app to a Taltalin hearing system and reports progress through the State property
 * and the OnPairingStateChanged event. Pair either uses the system it is given or scans and picks
 * the first result, then connects while holding the manufacturer's scan lock. During the connect
 * call, OnConnectionStatusChanged translates live connection states into pairing states. After the
 * call, the final result decides between success, a firmware update need and failure, and a
 * successful connect publishes the system as the SDK manager's paired device.
 */
namespace Taltalin.Sdk
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Nito.AsyncEx;
    using Taltalin.Core.Common;
    using Taltalin.Core.Configuration;
    using Taltalin.Core.Connection;
    using Taltalin.Core.Devices;
    using Taltalin.Sdk.Shared;
    using SdkManager;
    using ConnectionState = Taltalin.Core.Connection.ConnectionState;

    public class TaltalinPairer : IDevicePairer
    {
        private readonly ITelririaConnectionFacade ConnectionManager;

        /// <summary>
        /// Connection states that end an attempt. OnConnectionStatusChanged maps
        /// HearingSystemNotConfigured to its own error and every other entry here to PairingFailed.
        /// </summary>
        internal static readonly ConnectionState[] FailedStatuses =
        {
            ConnectionState.Aborted,
            ConnectionState.Disconnected,
            ConnectionState.HearingSystemNotConfigured,
            ConnectionState.InvalidCredentials,
            ConnectionState.NotEnoughResources,
            ConnectionState.ServiceNotAvailable,
            ConnectionState.ServiceNotFound,
            ConnectionState.TimedOutConnectingToHearingSystem,
        };

        /// <summary>
        /// Shared with scanning, so a connect never runs while a scan holds the lock. Throws if the
        /// current manufacturer is not a BaseTaltalinManufacturer.
        /// </summary>
        private AsyncLock ScanMutex => (BaseSDKManager.Instance.Manufacturer as BaseTaltalinManufacturer).ScanMutex;

        internal TaltalinPairer()
        {
            this.ConnectionManager = global::Taltalin.Core.Common.Taltalin.GetConnectionFacade();
        }

        private void OnConnectionStatusChanged(ConnectionStateChangedArgs args)
        {
            LogUtils.SdkLog(this, $"ConnectionStatus changed: {args.State}");

            if (args.State.In(FailedStatuses))
            {
                // connection failed
                State = args.State == ConnectionState.HearingSystemNotConfigured ? PairingState.ErrorPairingWithNotSetupDevices : PairingState.PairingFailed;
            }
            else
            {
                // States not listed, such as Connected_StreamingSuccess, leave State unchanged;
                // the final result in Pair handles success.
                switch (args.State)
                {
                    case ConnectionState.Pairing:
                    case ConnectionState.Connecting:
                    case ConnectionState.Connected:
                    case ConnectionState.StreamingSoundToBinauralEars:
                        State = PairingState.Pairing;
                        break;

                    case ConnectionState.Connected_StreamingFailure:
                        State = PairingState.PairingFailed;
                        break;
                }
            }
        }

        public bool IsPairingInProcess => this.State == PairingState.Pairing;

        public PairingState State
        {
            get => this._State;
            set
            {
                // Setting the same value again raises no event, so listeners see each state only
                // when it changes.
                if (this._State == value)
                {
                    return;
                }

                this._State = value;
                this.OnPairingStateChanged?.Invoke(this._State);
            }
        }

        public TaltalinHearingSystem HearingSystem { get; private set; }

        public event Action<PairingState> OnPairingStateChanged;

        public void AbortPairing()
        {
        }

        /// <summary>
        /// Fixed one-second pause before a scan starts.
        /// </summary>
        Task Wait()
        {
            return Task.Delay(1000);
        }

        /// <summary>
        /// Async void: callers cannot await it and learn the outcome only from State. With no
        /// Taltalin system given, it scans and takes the first system found.
        /// </summary>
        public async void Pair(IHearingSystem hearingDevice)
        {
            this.HearingSystem = hearingDevice as TaltalinHearingSystem;

            if (this.HearingSystem == null)
            {
                await Wait();

                // Scans for up to 5000 ms. Any scan state other than Success ends pairing as
                // failed.
                var args = new GetAvailableHearingSystemsArgs() { ScanTimeoutInMs = 5000 };
                var systems = await ConnectionManager.GetAllAvailableHearingSystemsAsync(args);

                if (systems.State != GetAvailableHearingSystemsState.Success)
                {
                    LogUtils.SdkLog(this, $"Error while scanning: {systems.State}");
                    this.State = PairingState.PairingFailed;
                    return;
                }

                var hearingSystems = systems.AvailableHearingSystems;
                LogUtils.SdkLog(this, "connected systems: " + ObjectDumper.Dump(hearingSystems));

                // Takes the first system found, with no further choice. An empty or null list
                // fails pairing.
                var pairToConnect = hearingSystems?.FirstOrDefault();
                if (pairToConnect == null)
                {
                    LogUtils.SdkLog(this, "Unable to pair");
                    this.State = PairingState.PairingFailed;
                    return;
                }

                this.HearingSystem = new TaltalinHearingSystem(pairToConnect);
            }


            LogUtils.SdkLog(this, $"Pairing requested - waiting for scan to end");
            ConnectToHearingSystemResult result;
            using (await this.ScanMutex.LockAsync())
            {
                LogUtils.SdkLog(this, $"Pairing started");
                // Pairing is set only after the lock is taken, so while waiting on a scan, State
                // keeps its earlier value.
                this.State = PairingState.Pairing;

                var pair = this.HearingSystem.HearingSystem;
                // The status callback is registered only for the duration of ConnectAsync, so
                // state changes after the call returns are not mapped.
                ConnectionManager.RegisterForConnectionStatusChanged(this.OnConnectionStatusChanged);
                result = await ConnectionManager.ConnectAsync(pair);
                ConnectionManager.UnregisterFromConnectionStatusChanged(this.OnConnectionStatusChanged);
            }

            if (result.State == ConnectionState.Connected_StreamingSuccess)
            {
                SDKManager.Instance.PairedDevice = this.HearingSystem;
                this.State = PairingState.PairingSuccess;
            }
            else if (result.State != ConnectionState.HearingSystemNotConfigured)
            {
                // FailedFirmwareUnsupported becomes NeedsUpdate; any other non-success result
                // becomes PairingFailed.
                this.State = result.State == ConnectionState.FailedFirmwareUnsupported ? PairingState.NeedsUpdate : PairingState.PairingFailed;
            }
        }

        private PairingState _State;
    }
}
