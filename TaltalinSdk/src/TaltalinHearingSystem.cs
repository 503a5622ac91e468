/*
 * Adapts one paired Taltalin hearing system to the SDK's BaseHearingSystem model by wrapping the
 * pair and reporting its connection state, volumes, mute, battery, streaming, programs and spatial
 * settings. Connect subscribes to connection events and maps each core connection state onto the
 * SDK ConnectionState. InitAfterConnection then fetches the program, sound and information
 * managers, and their property setters attach this object's event handlers. Those handlers refresh
 * the volume calculators, battery info, streaming source and spatial fields, and raise
 * property-change notifications, mostly through UiThreadRunner. Lock and OnSelectedProgramChanged
 * share a ManualResetEvent, so a caller can block until the device reports a program switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Taltalin.Core;
using Taltalin.Core.Common;
using Taltalin.Core.Configuration;
using Taltalin.Core.Connection;
using Taltalin.Core.Devices;
using Taltalin.Core.Program;
using Taltalin.Core.Sound;
using SdkManager;
using SdkManager.Mvvm;
using Taltalin.Core.SpatialConfigurator;
using Taltalin.Sdk.Shared;

namespace Taltalin.Sdk
{
    public class TaltalinHearingSystem : BaseHearingSystem
    {
        /// <summary>
        /// Obtained once in the constructor and kept for the object's lifetime. It answers every
        /// connection-state query and handles connect, disconnect and the status-change
        /// subscription.
        /// </summary>
        private readonly ITelririaConnectionFacade ConnectionManager;

        private ITelririaHearingSystemInformationManager _InformationManager;

        /// <summary>
        /// The setter moves the battery-status subscription from the old manager to the new one, so
        /// at most one manager calls OnBatteryStatusChanged. Assigning null only unsubscribes. The
        /// spatial availability properties read this manager, so it must be set before they are
        /// used.
        /// </summary>
        internal ITelririaHearingSystemInformationManager InformationManager
        {
            get { return _InformationManager; }

            set
            {
                if (_InformationManager != null)
                {
                    _InformationManager.UnregisterForBatteryStatusChanged(OnBatteryStatusChanged);
                }

                _InformationManager = value;

                if (_InformationManager != null)
                {
                    _InformationManager.RegisterForBatteryStatusChanged(OnBatteryStatusChanged);
                }
            }
        }

        /// <summary>
        /// Backs Lock and Unlock. It starts signalled, so nothing blocks until the first Lock
        /// resets it.
        /// </summary>
        private ManualResetEvent MRE = new ManualResetEvent(initialState: true);

        private ITelririaProgramManager _ProgramManager;

        /// <summary>
        /// Uses the same swap pattern as InformationManager, for selected-program notifications.
        /// Disconnect assigns null to detach OnSelectedProgramChanged.
        /// </summary>
        internal ITelririaProgramManager ProgramManager
        {
            get { return _ProgramManager; }

            set
            {
                if (_ProgramManager != null)
                {
                    _ProgramManager.UnregisterSelectedProgramChanged(OnSelectedProgramChanged);
                }

                _ProgramManager = value;

                if (_ProgramManager != null)
                {
                    _ProgramManager.RegisterSelectedProgramChanged(OnSelectedProgramChanged);
                }
            }
        }

        /// <summary>
        /// Wraps the pair given to the constructor. The HearingSystem property returns this wrapper
        /// to every core call.
        /// </summary>
        internal readonly MyTaltalinPair SystemFromPairing;
        /// <summary>
        /// Created lazily by VolumeCalculatorLeft and VolumeCalculatorRight, then cached.
        /// </summary>
        private TaltalinVolumeCalculator _VolumeCalculatorLeft;
        private TaltalinVolumeCalculator _VolumeCalculatorRight;
        /// <summary>
        /// Created eagerly so they can be returned at any time. InitAfterConnection initializes
        /// them, and OnBatteryStatusChanged updates them.
        /// </summary>
        private readonly TaltalinBatteryInfo _LeftBatteryInfo = new TaltalinBatteryInfo(isLeft: true);
        private readonly TaltalinBatteryInfo _RightBatteryInfo = new TaltalinBatteryInfo(isLeft: false);
        private ITelririaSoundManager _SoundManager;

        /// <summary>
        /// The setter detaches all seven handlers from the previous manager before attaching them
        /// to the new one. Replacing or clearing the manager therefore never leaves duplicate or
        /// stale subscriptions. Only InitAfterConnection and Disconnect assign it.
        /// </summary>
        internal ITelririaSoundManager SoundManager
        {
            get { return _SoundManager; }

            private set
            {
                if (_SoundManager != null)
                {
                    _SoundManager.UnregisterVolumeChanged(OnVolumeChanged);
                    _SoundManager.UnregisterTinnitusMaskerVolumeChanged(OnTinnitusChanged);
                    _SoundManager.UnregisterSoundControlValueChanged(OnSoundControlChanged);
                    _SoundManager.UnregisterSpatialConfigurationChanged(OnSpatialConfigurationChanged);

                    _SoundManager.UnregisterStreamingVolumeChanged(OnStreamingVolumeChanged);
                    _SoundManager.UnregisterStreamingSourceStatusChanged(OnStreamingSourceStatusChanged);
                    _SoundManager.UnregisterAdaptiveStreamingVolumeStatusChanged(
                        OnAdaptiveStreamingVolumeStatusChanged);
                }

                _SoundManager = value;

                if (_SoundManager != null)
                {
                    _SoundManager.RegisterVolumeChanged(OnVolumeChanged);
                    _SoundManager.RegisterTinnitusMaskerVolumeChanged(OnTinnitusChanged);
                    _SoundManager.RegisterSoundControlValueChanged(OnSoundControlChanged);
                    _SoundManager.RegisterSpatialConfigurationChanged(OnSpatialConfigurationChanged);

                    _SoundManager.RegisterStreamingVolumeChanged(OnStreamingVolumeChanged);
                    _SoundManager.RegisterStreamingSourceStatusChanged(OnStreamingSourceStatusChanged);
                    _SoundManager.RegisterAdaptiveStreamingVolumeStatusChanged(OnAdaptiveStreamingVolumeStatusChanged);
                }
            }
        }

        /// <summary>
        /// Only wraps the pair and fetches the connection facade; no connection or device
        /// subscription happens here. Info is created as TaltalinInfo, and InitAfterConnection
        /// relies on that when it casts Info.
        /// </summary>
        internal TaltalinHearingSystem(HearingSystem pair)
        {
            SystemFromPairing = new MyTaltalinPair(pair);
            ConnectionManager = Taltalin.Core.Common.Taltalin.GetConnectionFacade();
            Usage = new TaltalinHearingSystemUsage();
            Info = new TaltalinInfo();
        }

        /// <summary>
        /// Original pair wrapped in SystemFromPairing
        /// </summary>
        internal HearingSystem HearingSystem => SystemFromPairing;

        /// <summary>
        /// Prefers the left aid, so a pair with both sides returns the left one. Returns null when
        /// neither side is present. Connect uses it for the brand check.
        /// </summary>
        internal HearingAid MainHearingAid
        {
            get
            {
                if (HasLeft)
                {
                    return HearingSystem.LeftHearingAid;
                }

                if (HasRight)
                {
                    return HearingSystem.RightHearingAid;
                }

                return null;
            }
        }

        /// <summary>
        /// Resets the event before waiting, so the wait lasts until some later Unlock call (such as
        /// the one at the end of OnSelectedProgramChanged) or until the timeout. A timeout of zero
        /// or less waits with no limit. The result is true only if the event was signalled in time.
        /// </summary>
        internal override bool Lock(int timeout)
        {
            ResetLock();
            LogUtils.SdkLog(this, $"*** LOCKED {DateTime.UtcNow.Ticks}");
            bool lockObtained = true;
            if (timeout > 0)
            {
                lockObtained = MRE.WaitOne(timeout);
                return lockObtained;
            }
            else
            {
                lockObtained = MRE.WaitOne();
            }
            return lockObtained;
        }
        /// <summary>
        /// Signals the event and releases any thread blocked in Lock. The event stays signalled
        /// until the next Lock or ResetLock.
        /// </summary>
        internal override void Unlock()
        {
            LogUtils.SdkLog(this, $"*** UNLOCKED {DateTime.UtcNow.Ticks}");
            MRE.Set();
        }
        private void ResetLock()
        {
            LogUtils.SdkLog(this, $"*** RESET LOCK {DateTime.UtcNow.Ticks}");
            MRE.Reset();
        }

        /// <summary>
        /// Only AllConnected counts here. LeftConnected or RightConnected alone gives false.
        /// </summary>
        public override bool IsConnected
        {
            get { return ConnectionManager.GetCurrentConnectionState() == Taltalin.Core.Connection.ConnectionState.AllConnected; }
        }

        /// <summary>
        /// True only when an active program exists and reports HasStreamer. A null program gives
        /// false.
        /// </summary>
        public override bool IsAdaptiveStreamerAvailable => ActiveProgram?.HasStreamer == true;

        public override bool IsAdaptiveStreamerActive
        {
            get
            {
                // A failed query returns false instead of throwing. Only NeleState.On counts as
                // active.
                Maybe<AdaptiveStreamingVolumeStatus> stat = SoundManager.IsAdaptiveStreamingVolumeActive(HearingSystem);
                if (!stat) return false;
                return stat.Object.Value == NeleState.On;
            }
            set
            {
                // Only sends the command. Bound UIs see the new state when
                // OnAdaptiveStreamingVolumeStatusChanged raises the property change.
                if (value)
                {
                    SoundManager.ActivateAdaptiveStreamingVolumeOnHearingSystem(HearingSystem);
                }
                else
                {
                    SoundManager.DeactivateAdaptiveStreamingVolumeOnHearingSystem(HearingSystem);
                }
            }
        }

        /// <summary>
        /// Returns false without querying when there is no left aid. Otherwise it is true for
        /// LeftConnected or AllConnected.
        /// </summary>
        public override bool IsLeftConnected
        {
            get
            {
                if (!HasLeft)
                {
                    return false;
                }

                var state = ConnectionManager.GetCurrentConnectionState();
                if (state == Taltalin.Core.Connection.ConnectionState.LeftConnected || state == Taltalin.Core.Connection.ConnectionState.AllConnected)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Mirrors IsLeftConnected. It requires a right aid and a state of RightConnected or
        /// AllConnected.
        /// </summary>
        public override bool IsRightConnected
        {
            get
            {
                if (!HasRight)
                {
                    return false;
                }

                var state = ConnectionManager.GetCurrentConnectionState();
                if (state == Taltalin.Core.Connection.ConnectionState.RightConnected || state == Taltalin.Core.Connection.ConnectionState.AllConnected)
                {
                    return true;
                }

                return false;
            }
        }

        public override bool HasLeft => HearingSystem?.LeftHearingAid != null;

        public override bool HasRight => HearingSystem?.RightHearingAid != null;

        /// <summary>
        /// A coupled configuration needs both sides; otherwise either side is enough. For example,
        /// coupled with only a left aid gives false, and uncoupled with only a left aid gives true.
        /// A null configuration is treated as uncoupled.
        /// </summary>
        public override bool IsComplete
        {
            get
            {
                if (HearingSystem?.Configuration?.CoupledState == Coupled.Coupled)
                {
                    return HasLeft && HasRight;
                }

                return HasLeft || HasRight;
            }
        }

        public override bool IsMfi => false;

        /// <summary>
        /// Drops the cached active program as soon as the state is anything other than
        /// AllConnected, before the state is mapped.
        /// </summary>
        private void OnConnectionStatusChanged(ConnectionStateChangedArgs args)
        {
            LogUtils.SdkLog(this, $"ConnectionStatus changed: {args.State}");

            if (args.State != Taltalin.Core.Connection.ConnectionState.AllConnected)
            {
                _ActiveProgram = null;
            }

            ProcessConnectionStatus(args.State);
        }

        /// <summary>
        /// Statuses listed in TaltalinPairer.FailedStatuses are checked before the switch and
        /// always become Unknown. A state matched by neither the list nor the switch leaves
        /// ConnectionState unchanged. Both the status event and Connect's result go through this
        /// mapping.
        /// </summary>
        private void ProcessConnectionStatus(Taltalin.Core.Connection.ConnectionState state)
        {
            if (state.In(TaltalinPairer.FailedStatuses))
            {
                ConnectionState = SdkManager.ConnectionState.Unknown;
                return;
            }

            switch (state)
            {
                case Taltalin.Core.Connection.ConnectionState.AllConnected:
                    ConnectionState = SdkManager.ConnectionState.Connected;
                    break;
                case Taltalin.Core.Connection.ConnectionState.Connecting:
                    ConnectionState = SdkManager.ConnectionState.Connecting;
                    break;
                case Taltalin.Core.Connection.ConnectionState.Disconnecting:
                    ConnectionState = SdkManager.ConnectionState.Disconnecting;
                    break;
                case Taltalin.Core.Connection.ConnectionState.Disconnected:
                    ConnectionState = SdkManager.ConnectionState.Disconnected;
                    break;
                case Taltalin.Core.Connection.ConnectionState.RightConnected:
                    ConnectionState = SdkManager.ConnectionState.Forgotten;
                    break;
                case Taltalin.Core.Connection.ConnectionState.LeftConnected:
                    ConnectionState = SdkManager.ConnectionState.NotAvailable;
                    break;
                case Taltalin.Core.Connection.ConnectionState.NoSide:
                    ConnectionState = SdkManager.ConnectionState.Disconnecting;
                    break;
            }
        }

        /// <summary>
        /// Because this is async void, callers cannot await it and learn the outcome only through
        /// ConnectionState. A call made while a connection is in progress returns at once. The
        /// status handler is registered before the already-connected check, so later changes are
        /// tracked even when no connect is needed.
        /// </summary>
        public override async void Connect()
        {
            if (IsConnectionInProgress)
            {
                return;
            }

            ConnectionManager.RegisterForConnectionStatusChanged(OnConnectionStatusChanged);

            if (IsConnected)
            {
                ConnectionState = SdkManager.ConnectionState.Connected;
                return;
            }

            // A brand mismatch is only logged; the connection attempt continues.
            if (MainHearingAid != null && MainHearingAid.Brand != Taltalin.Core.Common.Taltalin.GetBrand().ToHearingAidBrand())
            {
                LogUtils.SdkLog(this, $"======= WARNING! Brand not compliant! Selected brand: {Taltalin.Core.Common.Taltalin.GetBrand()} Hearing system brand: {MainHearingAid.Brand}");
            }

            ConnectionState = SdkManager.ConnectionState.Connecting;


            // The final state from ConnectAsync goes through the same mapping as the status
            // events.
            var connectResult = await ConnectionManager.ConnectAsync(HearingSystem);
            ProcessConnectionStatus(connectResult.State);

        }

        /// <summary>
        /// Sets ConnectionState to Disconnecting first, and logs and swallows any error from the
        /// core disconnect so teardown always runs. Teardown unsubscribes from status events and
        /// clears SoundManager and ProgramManager, whose setters detach their handlers. It then
        /// de-initializes Usage and ends with ConnectionState set to Disconnected.
        /// </summary>
        public override void Disconnect()
        {
            ConnectionState = SdkManager.ConnectionState.Disconnecting;

            try
            {
                ConnectionManager.Disconnect(HearingSystem);
            }
            catch (Exception ex)
            {
                LogUtils.SdkLog(this, ex.ToString());
            }

            ConnectionManager?.UnregisterFromConnectionStatusChanged(OnConnectionStatusChanged);
            SoundManager = null;
            ProgramManager = null;
            (Usage as TaltalinHearingSystemUsage)?.DeInit();
            ConnectionState = SdkManager.ConnectionState.Disconnected;
        }

        public override void AbortConnection()
        {
        }

        /// <summary>
        /// The order matters here. The program and sound managers are set before anything queries
        /// them, and InformationManager is set before RefreshSpatialProperties checks availability.
        /// Volume calculators and battery info are initialized only for the sides that are present.
        /// Info and Usage are initialized last, and the method returns true once every step has
        /// run.
        /// </summary>
        protected override async Task<bool> InitAfterConnection()
        {
            await base.InitAfterConnection();

            ProgramManager = Taltalin.Core.Common.Taltalin.GetProgramManager();

            // The program list is replaced on the UI thread because ProgramsSdk is an observable
            // collection. ActiveProgram is raised after the replacement so bindings match against
            // the new entries.
            UiThreadRunner.Run(() =>
            {
                var newPrograms = HearingSystem.Configuration.ProgramList.Select(x => new TaltalinProgram(x));
                ProgramsSdk.ReplaceRange(newPrograms);
                RaisePropertyChanged(nameof(ActiveProgram));
            });

            try
            {
                // A null manager is turned into an exception so both failure paths share the same
                // log line. Initialization then continues past the catch.
                SoundManager = Taltalin.Core.Common.Taltalin.GetSoundManager();

                if (SoundManager == null)
                {
                    throw new Exception("SoundManager getter failed");
                }
            }
            catch (Exception ex)
            {
                LogUtils.SdkLog(this, "Exception while getting sound manager: " + ex);
            }

            InformationManager = Taltalin.Core.Common.Taltalin.GetHearingSystemInformationManager();

            if (HasLeft)
            {
                // Reading this property creates the left calculator on first access before it
                // syncs from the device.
                TaltalinVolumeCalculatorLeft.UpdateFromSdk();
                await _LeftBatteryInfo.InitAsync();
            }

            if (HasRight)
            {
                TaltalinVolumeCalculatorRight.UpdateFromSdk();
                await _RightBatteryInfo.InitAsync();
            }

            // The streaming source is updated only when the availability query succeeds.
            var currentStreamingSourceAvailability = SoundManager.IsStreamingSourceAvailable(HearingSystem);
            if (currentStreamingSourceAvailability)
            {
                UpdateCurrentStreamingSource(currentStreamingSourceAvailability.Object);
            }

            // One streamer calculator serves both sides, so a single sync covers both.
            VolumeStreamerCalculator.UpdateFromSdk();

            RefreshSpatialProperties();

            // The cast holds because the constructor assigns a TaltalinInfo.
            var taltalinInfo = (TaltalinInfo)Info;
            await taltalinInfo.Init();

            await Usage.Init();

            return true;
        }

        public override void Forget()
        {

        }

        public override string LeftBluetoothName => HearingSystem?.LeftHearingAid?.Name;

        public override string RightBluetoothName => HearingSystem?.RightHearingAid?.Name;

        /// <summary>
        /// For example, a left name "A" and a right name "B" give "Left A / Right B". Only a left
        /// name gives "Left A", and blank or missing names give an empty string.
        /// </summary>
        public override string BluetoothName
        {
            get
            {
                var names = new List<string>();

                if (!string.IsNullOrWhiteSpace(LeftBluetoothName))
                {
                    names.Add("Left " + LeftBluetoothName);
                }

                if (!string.IsNullOrWhiteSpace(RightBluetoothName))
                {
                    names.Add("Right " + RightBluetoothName);
                }

                return string.Join(" / ", names);
            }
        }

        public override bool HasMute => true;

        public override bool IsVolumeCoupled => HearingSystem.Configuration.IsVolumeCoupled;

        /// <summary>
        /// A null calculator reads as muted, and the setter then does nothing. Reading the property
        /// goes through VolumeCalculatorLeft, which creates the calculator on first use.
        /// </summary>
        public override bool IsLeftMute
        {
            get => TaltalinVolumeCalculatorLeft?.IsMute ?? true;
            set
            {
                if (TaltalinVolumeCalculatorLeft == null)
                {
                    return;
                }

                TaltalinVolumeCalculatorLeft.IsMute = value;
            }
        }

        public override bool IsRightMute
        {
            get => TaltalinVolumeCalculatorRight?.IsMute ?? true;
            set
            {
                if (TaltalinVolumeCalculatorRight == null)
                {
                    return;
                }

                TaltalinVolumeCalculatorRight.IsMute = value;
            }
        }

        /// <summary>
        /// Created on first access and cached for the object's lifetime.
        /// TaltalinVolumeCalculatorLeft returns the same instance.
        /// </summary>
        protected override BaseVolumeCalculator VolumeCalculatorLeft =>
          _VolumeCalculatorLeft ?? (_VolumeCalculatorLeft = new TaltalinVolumeCalculator(this, isLeft: true, isStreamer: false));

        private TaltalinVolumeCalculator TaltalinVolumeCalculatorLeft => VolumeCalculatorLeft as TaltalinVolumeCalculator;

        protected override BaseVolumeCalculator VolumeCalculatorRight =>
           _VolumeCalculatorRight ?? (_VolumeCalculatorRight = new TaltalinVolumeCalculator(this, isLeft: false, isStreamer: false));

        private TaltalinVolumeCalculator TaltalinVolumeCalculatorRight => VolumeCalculatorRight as TaltalinVolumeCalculator;

        private SignalStrenght _BtSignalStrenght;

        /// <summary>
        /// A lazily created EmptySignalStrength is cached and returned on every read.
        /// </summary>
        public override SignalStrenght BtSignalStrenght =>
          _BtSignalStrenght ?? (_BtSignalStrenght = new EmptySignalStrength());

        public override BatteryInfo LeftBatteryInfo => _LeftBatteryInfo;

        public override BatteryInfo RightBatteryInfo => _RightBatteryInfo;

        public override bool IsStreamerVolumeCoupled => true;

        private TaltalinVolumeCalculator _VolumeStreamerCalculator;

        /// <summary>
        /// A single instance with isLeft false backs both VolumeStreamerCalculatorLeft and
        /// VolumeStreamerCalculatorRight. This is why IsStreamerVolumeCoupled is true and both
        /// streamer mute properties lead to IsStreamerMute.
        /// </summary>
        private TaltalinVolumeCalculator VolumeStreamerCalculator =>
          _VolumeStreamerCalculator ??
          (_VolumeStreamerCalculator = new TaltalinVolumeCalculator(this, isLeft: false, isStreamer: true));

        protected override BaseVolumeCalculator VolumeStreamerCalculatorLeft => VolumeStreamerCalculator;

        protected override BaseVolumeCalculator VolumeStreamerCalculatorRight => VolumeStreamerCalculator;

        public override bool HasStreamerMute => true;

        /// <summary>
        /// Reads muted when there is no calculator. Both per-side streamer mute properties delegate
        /// here.
        /// </summary>
        internal bool IsStreamerMute
        {
            get => VolumeStreamerCalculator?.IsMute ?? true;
            set
            {
                if (VolumeStreamerCalculator == null)
                {
                    return;
                }

                VolumeStreamerCalculator.IsMute = value;
            }
        }

        /// <summary>
        /// Left and right share one state, so muting the left streamer also mutes the right.
        /// </summary>
        public override bool IsStreamerLeftMute
        {
            get => IsStreamerMute;
            set => IsStreamerMute = value;
        }

        public override bool IsStreamerRightMute
        {
            get => IsStreamerMute;
            set => IsStreamerMute = value;
        }

        private StreamingSource _CurrentStreamingSource;
        /// <summary>
        /// UpdateCurrentStreamingSource clears this flag and OnStreamingVolumeChanged sets it. The
        /// delayed refresh checks it to avoid repeating notifications a volume event has already
        /// raised.
        /// </summary>
        private bool HasThrownStreamingVolumeChanged;

        internal event Action<StreamingSource> OnStreamingSourceChanged;

        /// <summary>
        /// Assigning the current value does nothing. On a change the setter fires
        /// OnStreamingSourceChanged, then raises the streamer properties. The volume properties are
        /// raised only when the new source is not NotAvailable.
        /// </summary>
        internal StreamingSource CurrentStreamingSource
        {
            get { return _CurrentStreamingSource; }
            set
            {
                if (value == _CurrentStreamingSource) return;
                _CurrentStreamingSource = value;

                OnStreamingSourceChanged?.Invoke(_CurrentStreamingSource);

                RaisePropertyChangedAfterStreamingSourceChange(value != StreamingSource.NotAvailable);
            }
        }

        /// <summary>
        /// The mute properties are always raised, while the volume properties are raised only when
        /// raiseVolume is true. All of them are raised through UiThreadRunner.
        /// </summary>
        private void RaisePropertyChangedAfterStreamingSourceChange(bool raiseVolume)
        {
            UiThreadRunner.Run(() =>
            {
                if (raiseVolume)
                {
                    RaisePropertyChanged(nameof(StreamerLeftVolume));
                    RaisePropertyChanged(nameof(StreamerRightVolume));
                }
                RaisePropertyChanged(nameof(IsStreamerLeftMute));
                RaisePropertyChanged(nameof(IsStreamerRightMute));
            });
        }

        /// <summary>
        /// Available sets Bluetooth and NotAvailable sets NotAvailable; any other value leaves the
        /// source unchanged. For example, if Available arrives and a streaming-volume event follows
        /// 0.4 s later, the flag is set and the one-second refresh does nothing. With no such
        /// event, the refresh raises the streamer volume and mute properties.
        /// </summary>
        private void UpdateCurrentStreamingSource(StreamingSourceStatus streamingState)
        {
            HasThrownStreamingVolumeChanged = false;
            if (streamingState.Value == StreamingSourceAvailability.Available)
            {
                CurrentStreamingSource = StreamingSource.Bluetooth;

                // The task is started and not awaited. Its result is discarded.
                _ = Task.Run(async () =>
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));
                    if (HasThrownStreamingVolumeChanged)
                    {
                        return;
                    }

                    RaisePropertyChangedAfterStreamingSourceChange(true);
                });
            }
            else
            {
                if (streamingState.Value == StreamingSourceAvailability.NotAvailable)
                {
                    CurrentStreamingSource = StreamingSource.NotAvailable;
                }
            }
        }

        /// <summary>
        /// Only logs the event and re-raises IsAdaptiveStreamerActive, whose getter queries the
        /// device again.
        /// </summary>
        private void OnAdaptiveStreamingVolumeStatusChanged(AdaptiveStreamingVolumeStatusChangedArgs args)
        {
            LogUtils.SdkLog(this, $"*** AdaptiveStreamingVolumeStatusChanged args:\n" + ObjectDumper.Dump(args));

            UiThreadRunner.Run(() => RaisePropertyChanged(nameof(IsAdaptiveStreamerActive)));
        }

        /// <summary>
        /// Updates the current source from the new status. It then re-raises
        /// IsAdaptiveStreamerAvailable.
        /// </summary>
        private void OnStreamingSourceStatusChanged(StreamingSourceStatusChangedArgs args)
        {
            LogUtils.SdkLog(this, $"*** StreamingSourceStatusChanged args:\n" + ObjectDumper.Dump(args));
            UpdateCurrentStreamingSource(args.NewValue);

            RaisePropertyChanged(nameof(IsAdaptiveStreamerAvailable));
        }

        /// <summary>
        /// The flag is set first so a pending delayed refresh skips its notifications. The shared
        /// streamer calculator is resynced before anything is raised. A new volume of 0 raises only
        /// the mute properties.
        /// </summary>
        private void OnStreamingVolumeChanged(StreamingVolumeChangedArgs args)
        {
            LogUtils.SdkLog(this, $"*** StreamingVolumeChanged args:\n" + ObjectDumper.Dump(args));
            LogUtils.SdkLog(this, "[bug] Received streaming volume");

            HasThrownStreamingVolumeChanged = true;
            VolumeStreamerCalculator.UpdateFromSdk();
            RaisePropertyChangedAfterStreamingSourceChange(args.NewValue != 0);
        }

        /// <summary>
        /// Only logs; spatial fields are refreshed from OnSelectedProgramChanged instead.
        /// </summary>
        private void OnSpatialConfigurationChanged(SpatialConfigurationChangedArgs args)
        {
            LogUtils.SdkLog(this, $"*** SpatialConfigurationChanged args:\n" + ObjectDumper.Dump(args));
        }

        /// <summary>
        /// A sound-control change only re-raises BassMiddleTrebleVolume.
        /// </summary>
        private void OnSoundControlChanged(SoundControlValueChangedArgs args)
        {
            LogUtils.SdkLog(this, "*** SoundControlChanged args:\n" + ObjectDumper.Dump(args));
            UiThreadRunner.Run(() => RaisePropertyChanged(nameof(BassMiddleTrebleVolume)));
        }

        /// <summary>
        /// Only logs; no property is refreshed.
        /// </summary>
        private void OnTinnitusChanged(TinnitusMaskerVolumeChangedArgs args)
        {
            LogUtils.SdkLog(this, "*** TinnitusChanged args:\n" + ObjectDumper.Dump(args));
        }      

        /// <summary>
        /// EarSide.Left updates the left calculator and any other side updates the right one. The
        /// mute property is always raised, and the volume property only for a non-zero new volume.
        /// For example, the left side going to 0 raises only IsLeftMute.
        /// </summary>
        private void OnVolumeChanged(VolumeChangedArgs args)
        {
            LogUtils.SdkLog(this,
                $"*** VolumeChanged Side: {args.Side} Volume: {args.NewVolume}");

            if (args.Side == Taltalin.Core.Devices.EarSide.Left)
            {
                TaltalinVolumeCalculatorLeft.UpdateFromSdk();
            }
            else
            {
                TaltalinVolumeCalculatorRight.UpdateFromSdk();
            }

            // Property names are chosen before the lambda so the UI-thread callback captures plain
            // strings.
            string volumePropertyName = (args.Side == Taltalin.Core.Devices.EarSide.Left ? nameof(LeftVolume) : nameof(RightVolume));
            string mutePropertyName = (args.Side == Taltalin.Core.Devices.EarSide.Left ? nameof(IsLeftMute) : nameof(IsRightMute));

            UiThreadRunner.Run(() =>
            {
                if (args.NewVolume != 0)
                {
                    RaisePropertyChanged(volumePropertyName);
                }
                RaisePropertyChanged(mutePropertyName);
            });
        }

        /// <summary>
        /// Sides other than Left and Right are ignored. The new status is narrowed to byte before
        /// it is passed on.
        /// </summary>
        private void OnBatteryStatusChanged(BatteryStatusChangedArgs args)
        {
            LogUtils.SdkLog(this,
                $"*** BatteryStatusChanged Side: {args.Side} Volume: {args.NewStatus}");

            if (args.Side == Taltalin.Core.Devices.EarSide.Right)
            {
                _RightBatteryInfo?.UpdateFromSdk((byte) args.NewStatus);
            }
            else if (args.Side == Taltalin.Core.Devices.EarSide.Left)
            {
                _LeftBatteryInfo?.UpdateFromSdk((byte)args.NewStatus);
            }
        }

        /// <summary>
        /// Lists the enum member names in declaration order. Each collection is built once per
        /// instance.
        /// </summary>
        private ObservableRangeCollection<string> _TaltalinIntelliZoomCollection =
           new ObservableRangeCollection<string>(Enum.GetNames(typeof(Taltalin.Core.SpatialConfigurator.IntelliZoom)));
        private ObservableRangeCollection<string> _TaltalinSideLookNarrowFocusCollection =
           new ObservableRangeCollection<string>(Enum.GetNames(typeof(Taltalin.Core.SpatialConfigurator.SideLookNarrowFocus)));

        private ObservableRangeCollection<IProgram> _ProgramsSdk = new ObservableRangeCollection<IProgram>();

        /// <summary>
        /// Holds the TaltalinProgram list that InitAfterConnection fills.
        /// </summary>
        protected override ObservableRangeCollection<IProgram> ProgramsSdk => _ProgramsSdk;

        /// <summary>
        /// Returns null when there is no program manager (before initialization or after
        /// Disconnect) or when the query fails. Otherwise it returns the ProgramsSdk entry whose Id
        /// matches the device's program id, or null if no entry matches.
        /// </summary>
        protected override IProgram GetActiveProgram()
        {
            if (ProgramManager == null)
            {
                return null;
            }

            var res = ProgramManager.GetSelectedProgramInHearingSystem(HearingSystem);
            if (!res) return null;
            var program = res.Object;

            return ProgramsSdk?.FirstOrDefault(x => x.Id == program?.ProgramId);
        }

        /// <summary>
        /// Programs that are not TaltalinProgram return false without any device call. For a
        /// TaltalinProgram, the Id is cast to byte for the core call and true is returned once the
        /// command is issued. The actual switch is reported later through OnSelectedProgramChanged.
        /// </summary>
        protected override bool SetActiveProgram(IProgram program)
        {
            if (!(program is TaltalinProgram sp))
            {
                return false;
            }

            byte programId = (byte)sp.Id;
            ProgramManager.SetProgramInHearingSystem(programId, HearingSystem);

            LogUtils.SdkLog(this, $"HasStreamer: {program} {program.HasStreamer}");

            return true;
        }

        /// <summary>
        /// Raises the active-program change first, so the spatial check below reads the new
        /// program. If that program has a spatial configurator, the values are fetched from the
        /// device; otherwise the local fields are reset. Unlock comes last and releases a thread
        /// waiting in Lock for this switch.
        /// </summary>
        private void OnSelectedProgramChanged(SelectedProgramChangedArgs args)
        {
            LogUtils.SdkLog(this, "*** SelectedProgramChanged Program:\n" + ObjectDumper.Dump(args.NewProgram));
            RaiseActiveProgramChangedFromHA();

            if (ActiveProgram?.HasSpatialConfigurator == true)
            {
                RefreshSpatialProperties();
            }
            else
            {
                ResetSpatialProperties();
            }

            Unlock();
        }

        /// <summary>
        /// The value -1 marks the maximum as not yet computed.
        /// </summary>
        private int _IntelliZoomMax = -1;

        public override ObservableRangeCollection<string> IntelliZoomCollection => _TaltalinIntelliZoomCollection;
        public override ObservableRangeCollection<string> SideLookNarrowFocusCollection => _TaltalinSideLookNarrowFocusCollection;

        /// <summary>
        /// Computed once as the IntelliZoom enum's name count minus 2, then cached.
        /// </summary>
        public override int IntelliZoomMax
        {
            get
            {
                if (_IntelliZoomMax == -1)
                {
                    _IntelliZoomMax = Enum.GetNames(typeof(Taltalin.Core.SpatialConfigurator.IntelliZoom)).Length - 2;
                }
                return _IntelliZoomMax;
            }
        }
        public override int IntelliZoomMin => 0;

        /// <summary>
        /// True when the device reports Available or Complete. It reads through InformationManager,
        /// so it needs that manager to be set.
        /// </summary>
        public override bool IsSpatialConfiguratorAvailable
        {
            get
            {
                return InformationManager.GetSpatialConfigurationAvailability(HearingSystem)
                           .Object.Value.In(SpatialConfigurationAvailabilityValue.Available, SpatialConfigurationAvailabilityValue.Complete);
            }
        }

        /// <summary>
        /// IntelliZoom is offered only at the Complete performance level with SideLookNarrowFocus
        /// at Narrow360.
        /// </summary>
        public override bool IsIntelliZoomAvailable
        {
            get
            {
                return HearingAidPerformanceLevel == SpatialConfigurationAvailabilityHS.Complete
                    && SideLookNarrowFocus == SideLookNarrowFocusHS.Narrow360;
            }
        }

        /// <summary>
        /// Converts the device's availability value by name into the SDK enum through
        /// ConvertEnumAvailability.
        /// </summary>
        public override SpatialConfigurationAvailabilityHS HearingAidPerformanceLevel
        {
            get
            {
                var value = InformationManager.GetSpatialConfigurationAvailability(HearingSystem).Object.Value;
                return ConvertEnumAvailability(value);
            }
        }

        private int _IntelliZoom;
        private SideLookNarrowFocusHS _SideLookNarrowfocus;

        /// <summary>
        /// All three converters map by member name. A value whose name exists in the target enum
        /// maps to that member, and any other name falls back to NotAvailable.
        /// </summary>
        private SpatialConfigurationAvailabilityHS ConvertEnumAvailability(SpatialConfigurationAvailabilityValue value)
        {
            string valueString = value.ToString();
            if (Enum.TryParse<SpatialConfigurationAvailabilityHS>(valueString, out var result))
            {
                return result;
            }

            return SpatialConfigurationAvailabilityHS.NotAvailable;
        }

        private SideLookNarrowFocusHS ConvertEnumSideLookNarrowFocus(Taltalin.Core.SpatialConfigurator.SideLookNarrowFocus value)
        {
            string valueString = value.ToString();
            if (Enum.TryParse<SideLookNarrowFocusHS>(valueString, out var result))
            {
                return result;
            }

            return SideLookNarrowFocusHS.NotAvailable;
        }

        private Taltalin.Core.SpatialConfigurator.SideLookNarrowFocus ConvertEnumSideLookNarrowFocus(SideLookNarrowFocusHS value)
        {
            string valueString = value.ToString();
            if (Enum.TryParse<Taltalin.Core.SpatialConfigurator.SideLookNarrowFocus>(valueString, out var result))
            {
                return result;
            }

            return Taltalin.Core.SpatialConfigurator.SideLookNarrowFocus.NotAvailable;
        }

        /// <summary>
        /// Does nothing unless the spatial configurator is available. SetProperty gets explicit
        /// names so SideLookNarrowFocus and IntelliZoom are notified. The raw native IntelliZoom
        /// value is stored, and the IntelliZoom getter subtracts 1 from it.
        /// </summary>
        public void RefreshSpatialProperties()
        {
            if (IsSpatialConfiguratorAvailable)
            {
                var sln = SoundManager.GetSpatialConfigurationOfHearingSystem(HearingSystem).Object.SideLookNarrowFocus.Value;

                SetProperty(ref _SideLookNarrowfocus, ConvertEnumSideLookNarrowFocus(sln), nameof(SideLookNarrowFocus));

                var valiz = SoundManager.GetSpatialConfigurationOfHearingSystem(HearingSystem).Object.IntelliZoom.Value;
                SetProperty(ref _IntelliZoom, (int)valiz, nameof(IntelliZoom));
            }
        }

        /// <summary>
        /// Only sets local fields, with no device write and no notification. The stored 6 reads as
        /// 5 through the IntelliZoom getter.
        /// </summary>
        private void ResetSpatialProperties()
        {
            _SideLookNarrowfocus = SideLookNarrowFocusHS.Off;
            _IntelliZoom = 6; //default;
        }

        /// <summary>
        /// Assigning the current value does nothing. Narrow360 at the Complete level stores 11 and
        /// sends MinusMinusMinusMinusMinus; Narrow360 below Complete, or any other value, stores 6
        /// and sends IntelliZoom Off. The device write comes before SetProperty updates the focus
        /// field. The zoom field is changed directly and raises no IntelliZoom notification.
        /// </summary>
        public override SideLookNarrowFocusHS SideLookNarrowFocus
        {
            get { return _SideLookNarrowfocus; }
            set
            {
                if (value == _SideLookNarrowfocus)
                {
                    return;
                }

                var spatialConfiguration = default(SpatialConfiguration);

                if (value == SideLookNarrowFocusHS.Narrow360)
                {
                    if (HearingAidPerformanceLevel == SpatialConfigurationAvailabilityHS.Complete)
                    {
                        _IntelliZoom = 11;
                        spatialConfiguration.IntelliZoom = Taltalin.Core.SpatialConfigurator.IntelliZoom.MinusMinusMinusMinusMinus;
                        // The SDK value is mapped by name to the configurator enum, then cast
                        // numerically to the Sound enum that the configuration holds.
                        spatialConfiguration.SideLookNarrowFocus = (Taltalin.Core.Sound.SideLookNarrowFocus)ConvertEnumSideLookNarrowFocus(value);

                        LogUtils.SdkLog(this, $"*** Changing SpatialConfiguration: SideLookNarrowFocus: {value} IntelliZoom: {Taltalin.Core.SpatialConfigurator.IntelliZoom.MinusMinusMinusMinusMinus}");
                        SoundManager.SetSpatialConfigurationOfHearingSystem(HearingSystem, spatialConfiguration);
                    }
                    else
                    {
                        _IntelliZoom = 6;
                        spatialConfiguration.IntelliZoom = Taltalin.Core.SpatialConfigurator.IntelliZoom.Off;
                        spatialConfiguration.SideLookNarrowFocus = (Taltalin.Core.Sound.SideLookNarrowFocus)ConvertEnumSideLookNarrowFocus(value);

                        LogUtils.SdkLog(this, $"*** Changing SpatialConfiguration: SideLookNarrowFocus: {value} IntelliZoom: {Taltalin.Core.SpatialConfigurator.IntelliZoom.MinusMinusMinusMinusMinus}");
                        SoundManager.SetSpatialConfigurationOfHearingSystem(HearingSystem, spatialConfiguration);
                    }
                }
                else //for all other values of side look narrow focus, intellizoom is disactivated
                {
                    _IntelliZoom = 6;
                    spatialConfiguration.IntelliZoom = Taltalin.Core.SpatialConfigurator.IntelliZoom.Off;
                    spatialConfiguration.SideLookNarrowFocus = (Taltalin.Core.Sound.SideLookNarrowFocus)ConvertEnumSideLookNarrowFocus(value);

                    LogUtils.SdkLog(this, $"*** Changing SpatialConfiguration: SideLookNarrowFocus: {value} IntelliZoom: {Taltalin.Core.SpatialConfigurator.IntelliZoom.Off}");
                    SoundManager.SetSpatialConfigurationOfHearingSystem(HearingSystem, spatialConfiguration);
                }
                SetProperty(ref _SideLookNarrowfocus, value);
            }
        }

        /// <summary>
        /// The getter and setter are offset by one from the stored field. For example, setting 5
        /// stores 6 and reading returns 5. SetProperty returns false for an unchanged value, so no
        /// device write happens then.
        /// </summary>
        public override int IntelliZoom
        {
            get
            {
                return _IntelliZoom - 1;
            }

            set
            {

                if (!SetProperty(ref _IntelliZoom, value + 1))
                {
                    return;
                }

                var spatialConfiguration = default(SpatialConfiguration);

                // At Narrow360 the stored value is cast to the native enum and sent. Under any
                // other focus, the field is forced back to 6 (read as 5) and Off is sent, even
                // though SetProperty has already notified the requested value.
                if (_SideLookNarrowfocus == SideLookNarrowFocusHS.Narrow360)
                {
                    var intelliZoom = (Taltalin.Core.SpatialConfigurator.IntelliZoom)_IntelliZoom;
                    spatialConfiguration.IntelliZoom = (Taltalin.Core.Sound.IntelliZoom)intelliZoom;
                    spatialConfiguration.SideLookNarrowFocus = (Taltalin.Core.Sound.SideLookNarrowFocus)ConvertEnumSideLookNarrowFocus(_SideLookNarrowfocus);

                    LogUtils.SdkLog(this, $"*** Changing SpatialConfiguration: SideLookNarrowFocus: {_SideLookNarrowfocus} IntelliZoom: {intelliZoom}");
                    SoundManager.SetSpatialConfigurationOfHearingSystem(HearingSystem, spatialConfiguration);
                }
                else //for all other values of side look narrow focus, intellizoom is disactivated
                {
                    _IntelliZoom = 6;
                    spatialConfiguration.IntelliZoom = Taltalin.Core.SpatialConfigurator.IntelliZoom.Off;
                    spatialConfiguration.SideLookNarrowFocus = (Taltalin.Core.Sound.SideLookNarrowFocus)ConvertEnumSideLookNarrowFocus(_SideLookNarrowfocus);

                    LogUtils.SdkLog(this, $"*** Changing SpatialConfiguration: SideLookNarrowFocus: {_SideLookNarrowfocus} IntelliZoom: {Taltalin.Core.SpatialConfigurator.IntelliZoom.Off}");
                    SoundManager.SetSpatialConfigurationOfHearingSystem(HearingSystem, spatialConfiguration);
                }
            }
        }

        /// <summary>
        /// Uses the same minus-one offset as the IntelliZoom getter, applied to the fixed native
        /// 360 value.
        /// </summary>
        public override int IntelliZoom360 => (int)IntelliZoom360Native - 1;
        public override SideLookNarrowFocusHS SideLookNarrowfocus360 => SideLookNarrowFocusHS.Narrow360;
        private Taltalin.Core.SpatialConfigurator.IntelliZoom IntelliZoom360Native => Taltalin.Core.SpatialConfigurator.IntelliZoom.MinusMinusMinusMinus;
    
        /// <summary>
        /// Updates both local fields and notifies before writing the configuration to the device.
        /// Unlike the property setters, it skips the current-value and performance-level checks.
        /// </summary>
        public override void SetSpatial360()
        {
            SetProperty(ref _IntelliZoom, (int)IntelliZoom360Native, nameof(IntelliZoom));
            SetProperty(ref _SideLookNarrowfocus, SideLookNarrowfocus360, nameof(SideLookNarrowFocus));

            var spatialConfiguration = default(SpatialConfiguration);
            spatialConfiguration.SideLookNarrowFocus = (Taltalin.Core.Sound.SideLookNarrowFocus)ConvertEnumSideLookNarrowFocus(SideLookNarrowfocus360);
            spatialConfiguration.IntelliZoom = (Taltalin.Core.Sound.IntelliZoom) IntelliZoom360Native;
            LogUtils.SdkLog(this, $"*** Changing SpatialConfiguration: SideLookNarrowFocus: {Taltalin.Core.SpatialConfigurator.SideLookNarrowFocus.Narrow360} IntelliZoom: {Taltalin.Core.SpatialConfigurator.IntelliZoom.MinusMinusMinusMinus}");
            SoundManager.SetSpatialConfigurationOfHearingSystem(HearingSystem, spatialConfiguration);
        }

    }
}
