/*
 * Adapts the vendor hearing-aid SDK to the app's base hearing-system model, routing every read and
 * write through the shared BelmerexManufacturer.Api. The pair in use is resolved on each read: the
 * live connected pair when the app state is Connected, else the persisted pair, else the pair
 * captured at construction. Connect registers a private listener whose callbacks relay SDK events
 * (connection, volume, mute, program, streaming) into the base class's change handlers and keep
 * both sides on the same program. After connecting, InitAfterConnection loads programs, derives
 * the streaming source and then calls InternalInit, while GetConnectionState folds the two
 * per-side SDK states into one app state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Com.Belmerex.Blegenericmodule.Models;
using Com.Belmerex.Sdk.Listeners;
using Com.Belmerex.Sdk.Modules;
using SdkManager;
using HearingAidSide = Com.Belmerex.Sdk.Modules.HearingAidSide;
using ConnectionState = SdkManager.ConnectionState;
using PairingState = Com.Belmerex.Sdk.Modules.PairingState;

namespace Belmerex.Sdk
{
    /// <summary>
    /// Wraps the vendor SDK for one paired hearing-aid set. Every SDK call goes through the shared
    /// BelmerexManufacturer.Api, so state such as the connection listener belongs to the whole app,
    /// not to this instance.
    /// </summary>
    public class BelmerexHearingSystem : BaseBelmerexHearingSystem
    {
        /// <summary>
        /// Created once per instance in the constructor; Connect passes it to the shared Api and
        /// Forget passes null there.
        /// </summary>
        private readonly HearingAidListenerImplementor Listener;

        /// <summary>
        /// Pair captured from a pairing result; System falls back to it only when there is neither
        /// a connected nor a persisted pair.
        /// </summary>
        internal MyBelmerexPair SystemFromPairing;
        /// <summary>
        /// Last program chosen through SetActiveProgram. GetActiveProgram returns it when reading
        /// from the SDK throws.
        /// </summary>
        private BelmerexProgram _ActiveProgram;

        internal BelmerexHearingSystem()
        {
            // Built before anything else so Connect always has a listener to register, including
            // for instances made through the pairing constructor, which chains here.
            Listener = new HearingAidListenerImplementor(this);
        }

        internal BelmerexHearingSystem(HearingAidPair system) : this()
        {
            // Chaining to this() guarantees the listener exists before the pairing wrapper is
            // stored.
            SystemFromPairing = new MyBelmerexPair(system);
        }

        /// <summary>
        /// Read through System, so the name follows whichever pair source is current and is null
        /// when there is no pair or no left device.
        /// </summary>
        public override string LeftBluetoothName => System?.Left?.Name;

        public override string RightBluetoothName => System?.Right?.Name;

        public override string BluetoothName
        {
            get
            {
                // Empty or whitespace names are dropped before joining, e.g. "A" and "B" give "A /
                // B", "A" and none give "A", and no names give an empty string.
                var strings = new List<String>();
                if (!String.IsNullOrWhiteSpace(LeftBluetoothName)) strings.Add(LeftBluetoothName);
                if (!String.IsNullOrWhiteSpace(RightBluetoothName)) strings.Add(RightBluetoothName);
                return String.Join(" / ", strings);
            }
        }

        /// <summary>
        /// Re-evaluates System on each read, which builds a new MyBelmerexPair every time.
        /// </summary>
        public override bool HasLeft => System?.Left != null;

        public override bool HasRight => System?.Right != null;

        /// <summary>
        /// Each get returns a new wrapper, so results should not be compared by reference.
        /// </summary>
        internal MyBelmerexPair System {
            get
            {
                // The live pair is asked for only when the app-level ConnectionState already says
                // Connected; if that call throws, the error is logged and the persisted pair or
                // the pairing pair is used instead.
                if (ConnectionState == ConnectionState.Connected)
                {
                    try
                    {
                        return new MyBelmerexPair(BelmerexManufacturer.Api.ConnectedHearingAidPair);
                    } catch (Exception ex) {
                        SdkManager.LogUtils.SdkLog(this, "Error: " + ex.ToString());
                    }
                }
                if (BelmerexManufacturer.Api.PersistedHearingAidPair != null)
                    return new MyBelmerexPair(BelmerexManufacturer.Api.PersistedHearingAidPair);
                return SystemFromPairing;
            }
        }

        /// <summary>
        /// Left for Complete and LeftOnly fittings, Right only for RightOnly; used as the side from
        /// which the active program and streaming state are read.
        /// </summary>
        internal HearingAidSide MainSide =>
            (this.FittingConfiguration == HearingSystemFittingConfiguration.RightOnly) ? HearingAidSide.Right : HearingAidSide.Left;

        public override bool IsMfi => false;

        public override HearingSystemFittingConfiguration FittingConfiguration
        {
            get
            {
                // With no pair, or an Unpaired status, the base class decides the fitting.
                if (System == null || System.PairStatus.ToEnum() == PairStatusEnum.Unpaired) return base.FittingConfiguration;

                switch (System.PairStatus.ToEnum())
                {
                    case PairStatusEnum.LeftPaired:
                        return HearingSystemFittingConfiguration.LeftOnly;
                    case PairStatusEnum.RightPaired:
                        return HearingSystemFittingConfiguration.RightOnly;
                    // Any status other than LeftPaired or RightPaired, such as MatchingPair or
                    // ChildlockActive, counts as a two-sided fitting.
                    default:
                        return HearingSystemFittingConfiguration.Complete;
                }
            }
        }

        public override bool IsComplete
        {
            get
            {
                // A single-sided pairing (LeftPaired or RightPaired) also counts as complete, as
                // does ChildlockActive; every other status is incomplete.
                switch (System.PairStatus.ToEnum())
                {
                    case PairStatusEnum.MatchingPair:
                    case PairStatusEnum.LeftPaired:
                    case PairStatusEnum.RightPaired:
                    case PairStatusEnum.ChildlockActive:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// True only when the pair has a left device and the SDK reports that side Connected.
        /// </summary>
        public override bool IsLeftConnected => HasLeft && BelmerexManufacturer.Api.GetConnectionStateForSideSafe(HearingAidSide.Left) == Com.Belmerex.Sdk.Modules.ConnectionStateEnum.Connected;

        public override bool IsRightConnected => HasRight && BelmerexManufacturer.Api.GetConnectionStateForSideSafe(HearingAidSide.Right) == Com.Belmerex.Sdk.Modules.ConnectionStateEnum.Connected;

        public override void Connect()
        {
            // Returns at once while a connection attempt is running, so a second connect call is
            // not started.
            if (IsConnectionInProgress) return;

            // The listener is registered before the IsConnected check, so SDK callbacks reach this
            // instance even when no new connection is made.
            BelmerexManufacturer.Api.SetConnectionListener(Listener);

            if (IsConnected)
            {
                // Already connected: only the app state is updated and no SDK connect call is
                // made.
                ConnectionState = ConnectionState.Connected;
                return;
            }

            // Connect returns immediately; the outcome shows up later through ConnectionState and
            // the listener callbacks.
            Task.Run(() =>
            {
                try
                {
                    ConnectionState = ConnectionState.Connecting;
                    BelmerexManufacturer.Api.ConnectToHearingAidPair();
                }
                catch(Exception e)
                {
                    var sdkError = e as Com.Belmerex.Sdk.Modules.SDKError;
                    // Only an SDKError with code BluetoothNotAvailable maps to BluetoothPairing;
                    // any other exception, including ones that are not SDKError (sdkError is then
                    // null), maps to Error.
                    if (sdkError?.GetErrorCode() == SDKError.ErrorCode.BluetoothNotAvailable)
                    {
                        LogUtils.SdkLog(this, $"Error: {sdkError.Message} ErrorCode: {sdkError.GetErrorCode()}");
                        ConnectionState = ConnectionState.BluetoothPairing;
                    }
                    else
                    {
                        LogUtils.SdkLog(this, $"Error while connecting:\n{e}");
                        ConnectionState = ConnectionState.Error;
                    }
                }
            });
        }

        public override void Disconnect()
        {
            // Unlike Connect, this runs on the caller's thread; if the SDK call throws, the error
            // is logged and the state becomes BluetoothPairing.
            ConnectionState = ConnectionState.Disconnecting;
            try
            {
                BelmerexManufacturer.Api.DisconnectHearingAidPair();
            } catch(Exception ex)
            {
                LogUtils.SdkLog(this, $"Error while disconnecting:\n{ex}");
                ConnectionState = ConnectionState.BluetoothPairing;
            }
        }

        protected override ConnectionState? GetConnectionState()
        {
            // Stays null whenever an SDK state is not matched by any case below.
            ConnectionState? state = null;

            LogUtils.SdkLog(this, $"FittingConfiguration: {FittingConfiguration}");

            // For a single-sided fitting only the fitted side is queried, e.g. LeftOnly with left
            // Connecting yields Connecting; a Disconnected side has no case here, so null is
            // returned.
            if (FittingConfiguration != HearingSystemFittingConfiguration.Complete)
            {
                HearingAidSide side = (FittingConfiguration == HearingSystemFittingConfiguration.LeftOnly) ? HearingAidSide.Left : HearingAidSide.Right;
                var stateEnum = BelmerexManufacturer.Api.GetConnectionStateForSideSafe(side);
                LogUtils.SdkLog(this, $"instrument {side} : {stateEnum}");
                switch (stateEnum)
                {
                    case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.Connected:
                        state = ConnectionState.Connected;
                        break;

                    case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.Connecting:
                        state = ConnectionState.Connecting;
                        break;

                    case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.NotConnected:
                        state = ConnectionState.BluetoothPairing;
                        break;
                }
                return state;
            }

            var leftStateEnum = BelmerexManufacturer.Api.GetConnectionStateForSideSafe(HearingAidSide.Left);
            var rightStateEnum = BelmerexManufacturer.Api.GetConnectionStateForSideSafe(HearingAidSide.Right);

            LogUtils.SdkLog(this, $"instrument left : {leftStateEnum}");
            LogUtils.SdkLog(this, $"instrument right : {rightStateEnum}");
            
            // Complete fitting combines both sides: any Connecting side gives Connecting, both
            // Disconnected gives Disconnected, a Disconnected left adopts the right side's state,
            // and Connected with NotConnected on the other side gives OnlyLeftConnected or
            // OnlyRightConnected, e.g. left Connected and right NotConnected gives
            // OnlyLeftConnected.
            switch (leftStateEnum)
            {
                case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.Disconnected:
                    switch (rightStateEnum)
                    {
                        case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.Disconnected:
                            state = ConnectionState.Disconnected;
                            break;
                        case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.NotConnected:
                            state = ConnectionState.BluetoothPairing;
                            break;
                        case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.Connecting:
                            state = ConnectionState.Connecting;
                            break;
                        case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.Connected:
                            state = ConnectionState.Connected;
                            break;
                    }
                    break;

                case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.NotConnected:
                    switch (rightStateEnum)
                    {
                        case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.Disconnected:
                            // NotConnected on the left with the right Disconnected or NotConnected
                            // is reported as BluetoothPairing.
                            state = ConnectionState.BluetoothPairing;
                            break;
                        case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.NotConnected:
                            state = ConnectionState.BluetoothPairing;
                            break;
                        case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.Connecting:
                            state = ConnectionState.Connecting;
                            break;
                        case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.Connected:
                            state = ConnectionState.OnlyRightConnected;
                            break;
                    }
                    break;

                case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.Connecting:
                    switch (rightStateEnum)
                    {
                        case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.Disconnected:
                            state = ConnectionState.Connecting;
                            break;
                        case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.NotConnected:
                            state = ConnectionState.Connecting;
                            break;
                        case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.Connecting:
                            state = ConnectionState.Connecting;
                            break;
                        case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.Connected:
                            state = ConnectionState.Connecting;
                            break;
                    }
                    break;

                case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.Connected:
                    switch (rightStateEnum)
                    {
                        case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.Disconnected:
                            // A Disconnected right side still counts as fully Connected, whereas
                            // NotConnected on the right reports only the left as connected.
                            state = ConnectionState.Connected;
                            break;
                        case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.NotConnected:
                            state = ConnectionState.OnlyLeftConnected;
                            break;
                        case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.Connecting:
                            state = ConnectionState.Connecting;
                            break;
                        case Com.Belmerex.Sdk.Modules.ConnectionStateEnum.Connected:
                            state = ConnectionState.Connected;
                            break;
                    }
                    break;
            }

            return state;
        }

        protected override async Task<bool> InitAfterConnection()
        {
            // Order matters: programs must be loaded before the streaming source is derived,
            // because UpdateCurrentStreamingSource returns early without an active program and
            // reads its ProgramType.
            await base.InitAfterConnection();
            var populated = await PopulatePrograms();
            // A failed program load stops initialisation here, so neither the streaming source nor
            // InternalInit runs.
            if (!populated) return false;
            try
            {
                var streamingState = BelmerexManufacturer.Api.GetStreamingStateForSide(MainSide).ToEnum();
                LogUtils.SdkLog(this, string.Format("streaming state from sdk: {0}", streamingState));
                UpdateCurrentStreamingSource(streamingState);
            }
            catch (Exception ex)
            {
                // A failure to read the streaming state is only logged and initialisation
                // continues.
                LogUtils.SdkLog(this, ex);
            }
            InternalInit();
            return true;
        }


        protected override bool GetMute(bool isLeft, bool isStreamer)
        {
            var side = isLeft ? HearingAidSide.Left : HearingAidSide.Right;
            // Streaming mute comes back from the SDK as a value that is cast to bool; mic mute is
            // returned directly.
            if (isStreamer) return (bool)BelmerexManufacturer.Api.GetStreamingMuteForSide(side);
            return BelmerexManufacturer.Api.GetMicMuteForSide(side);
        }
        protected override void SetMute(bool isLeft, bool value, bool isStreamer)
        {
            // Fire-and-forget on a background thread; errors are only logged, and the app learns
            // of the change through the listener's mute callbacks, which call
            // OnHearingAidMuteChanged.
            Task.Run(() => {
                try
                {
                    var side = isLeft ? HearingAidSide.Left : HearingAidSide.Right;
                    if (isStreamer) BelmerexManufacturer.Api.SetStreamingMuteForSide(side, value);
                    else BelmerexManufacturer.Api.SetMicMuteForSide(side, value);
                }
                catch (Exception ex)
                {
                    LogUtils.SdkLog(this, ex);
                }
            });
        }

        protected override async Task<bool> PopulatePrograms()
        {
            // The SDK list is read on a background thread; the result is false only when something
            // throws.
            var returned = await Task.Run(async () => {
                try
                {
                    var hearingAidProgramList = BelmerexManufacturer.Api.ProgramList;
                    // Each SDK program is wrapped with this system as owner; when the SDK list is
                    // null, wrappedPrograms is null and that is what ReplaceRange receives.
                    IEnumerable<BelmerexProgram> wrappedPrograms = hearingAidProgramList?.Select(x => new BelmerexProgram(this, x));
                    // Awaited, so the method returns only after the collection has been replaced
                    // and the active-program change has been raised through UiThreadRunner.
                    await UiThreadRunner.Run(() =>
                    {
                        ProgramsSdk.ReplaceRange(wrappedPrograms);
                        RaiseActiveProgramChangedFromHA();
                    });
                }
                catch (Exception e)
                {
                    LogUtils.SdkLog(this, string.Format("Error while creating programs: {0}", e));
                    return false;
                }
                return true;
            });
            return returned;
        }
        protected override IProgram GetActiveProgram()
        {
            try
            {
                var program = BelmerexManufacturer.Api.GetActiveProgramForSide(MainSide);
                // Matches the SDK program of MainSide to ProgramsSdk by Identifier; returns null
                // when it is not in the list, e.g. before PopulatePrograms has run.
                return ProgramsSdk.FirstOrDefault(x => x.Id == program.Identifier);
            } catch (Exception ex) {
                LogUtils.SdkLog(this, string.Format("Error while getting active program: \n {0}", ex));
                // Falls back to the program last chosen through SetActiveProgram, which is null if
                // none was set.
                return _ActiveProgram;
            }
        }

        protected override bool SetActiveProgram(IProgram program)
        {
            // Returns false without an SDK call when the program is null or already active,
            // compared by Id.
            if (program == null || GetActiveProgram()?.Id == program.Id) return false;
            var hearingAidProgram = BelmerexManufacturer.Api.ProgramList?.FirstOrDefault(x => x.Identifier == program.Id);
            // Programs unknown to the SDK list are rejected with false.
            if (hearingAidProgram == null) return false;
            LogUtils.SdkLog(this, string.Format("[Belmerex] setting program {0} at {1}", hearingAidProgram.Name, hearingAidProgram.Identifier));
            // The cache is set before the SDK call, so GetActiveProgram can return this program if
            // a later read throws.
            _ActiveProgram = program as BelmerexProgram;
            // Applied to both sides in one call, regardless of the fitting configuration.
            BelmerexManufacturer.Api.SetActiveProgramForSide(HearingAidSide.Both, hearingAidProgram);
            return true;
        }

        public override void Forget()
        {
            // Only unregisters the listener from the shared Api; no disconnect is made.
            BelmerexManufacturer.Api.SetConnectionListener(null);
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be handed to the Java SDK as an
        /// IHearingAidListener; the pairing, range, battery and uptime callbacks only log.
        /// </summary>
        private class HearingAidListenerImplementor : Java.Lang.Object, IHearingAidListener
        {
            private readonly BelmerexHearingSystem System;
            internal HearingAidListenerImplementor(BelmerexHearingSystem system) => this.System = system;

            public void HearingAidPairingStateChanged(HearingAid hearingAid, PairingState state, SDKError error)
            {
                LogUtils.SdkLog(this, string.Format("hearing aid side: {0} pairingstate: {1}", hearingAid.Side, state));
            }

            public void HearingAidConnectionStateChanged(HearingAid hearingAid, Com.Belmerex.Sdk.Modules.ConnectionState connectionState, SDKError error)
            {
                LogUtils.SdkLog(this, string.Format("hearing aid side: {0} connectionstate: {1}", hearingAid.Side, connectionState.ToEnum()));
                // The callback's state is only logged; the owning system re-derives its state from
                // the SDK.
                System.OnHearingAidConnectionStateChanged();
            }

            public void HearingAidMainVolumeChanged(HearingAid hearingAid, Java.Lang.Integer volume)
            {
                LogUtils.SdkLog(this, string.Format("hearing aid side: {0} volume: {1}", hearingAid.Side, volume));
                bool isLeft = (hearingAid.Side == HearingAidSide.Left);
                System.OnHearingAidVolumeChanged(isLeft: isLeft, isStreamer: false);
            }

            public void HearingAidMainVolumeRangeChanged(HearingAid hearingAid, IntRange range)
            {
                LogUtils.SdkLog(this, string.Format("hearing aid side: {0} range: {1} - {2}", hearingAid.Side, range.Min, range.Max));
            }

            public void HearingAidMicMuteChanged(HearingAid hearingAid, Java.Lang.Boolean isMute)
            {
                LogUtils.SdkLog(this, string.Format("hearing aid side: {0} isMute: {1}", hearingAid.Side, isMute));
                bool isLeft = (hearingAid.Side == HearingAidSide.Left);
                System.OnHearingAidMuteChanged(isLeft: isLeft, isStreamer: false);
            }

            public void HearingAidActiveProgramChanged(HearingAid hearingAid, HearingAidProgram program)
            {
                LogUtils.SdkLog(this, string.Format("hearing aid side: {0} program: {1}", hearingAid.Side, program.Name));
                // The change is raised first, then the other side is brought to the same program.
                System.RaiseActiveProgramChangedFromHA();
                SynchronizeProgram(hearingAid.Side, program);
            }

            private void SynchronizeProgram(HearingAidSide currentSide, HearingAidProgram currentProgram)
            {
                // Only a two-sided fitting is synchronised.
                if (System.FittingConfiguration != HearingSystemFittingConfiguration.Complete) return;
                try
                {
                    var sideToSet = (currentSide == HearingAidSide.Left) ? HearingAidSide.Right : HearingAidSide.Left;
                    var programOnOtherSide = BelmerexManufacturer.Api.GetActiveProgramForSide(sideToSet);
                    // Sets the other side only when the identifiers differ; if the SDK reports
                    // that set back through this callback, the identifiers then match and no
                    // further set is made.
                    if (programOnOtherSide.Identifier != currentProgram.Identifier)
                        BelmerexManufacturer.Api.SetActiveProgramForSide(sideToSet, currentProgram);
                }
                catch (Exception ex)
                {
                    LogUtils.SdkLog(this, string.Format("Error while synching program: \n{0}", ex));
                }
            }

            public void HearingAidProgramListChanged(HearingAid hearingAid, IList<HearingAidProgram> programs)
            {
                LogUtils.SdkLog(this, string.Format("hearing aid side: {0} program count: {1}", hearingAid.Side, programs?.Count));
                // Only the count is passed on, not the program list itself.
                System.OnProgramListChanged(programs.Count);
            }

            public void HearingAidStreamingMuteChanged(HearingAid hearingAid, Java.Lang.Boolean isMute)
            {
                LogUtils.SdkLog(this, string.Format("hearing aid side: {0}", hearingAid.Side));
                bool isLeft = (hearingAid.Side == HearingAidSide.Left);
                System.OnHearingAidMuteChanged(isLeft: isLeft, isStreamer: true);
            }

            public void HearingAidStreamingStateChanged(HearingAid hearingAid, StreamingState streamingState, SDKError error)
            {
                LogUtils.SdkLog(this, string.Format("hearing aid side: {0} streamingstate: {1} ActiveProgram: {2} error: {3}", hearingAid.Side, streamingState, System.ActiveProgram, error));
                // Logs the state read fresh from the SDK next to the callback's value.
                LogUtils.SdkLog(this, string.Format("state from sdk: {0}", BelmerexManufacturer.Api.GetStreamingStateForSide(hearingAid.Side)));
                // The callback's own state, not the fresh read, drives the streaming source.
                System.UpdateCurrentStreamingSource(streamingState.ToEnum());
            }

            public void HearingAidStreamingVolumeChanged(HearingAid hearingAid, Java.Lang.Integer volume)
            {
                LogUtils.SdkLog(this, string.Format("hearing aid side: {0} volume: {1}", hearingAid.Side, volume));
                bool isLeft = (hearingAid.Side == HearingAidSide.Left);
                System.OnHearingAidVolumeChanged(isLeft: isLeft, isStreamer: true);
            }

            public void HearingAidStreamingVolumeRangeChanged(HearingAid hearingAid, IntRange range)
            {
                LogUtils.SdkLog(this, string.Format("hearing aid side: {0} range: {1} - {2}", hearingAid.Side, range.Min, range.Max));
            }

            public void HearingAidBatteryLevelChanged(HearingAid hearingAid, Java.Lang.Integer level)
            {
                LogUtils.SdkLog(this, string.Format("hearing aid side: {0} battery level: {1}", hearingAid.Side, level));
            }
            public void UptimeSinceLastFittingSupportDetermined(HearingAid hearingAid, Java.Lang.Boolean isSupported)
            {
                LogUtils.SdkLog(this, string.Format("hearing aid side: {0} is usage supported: {1}", hearingAid.Side, isSupported));
            }
        }

        private void UpdateCurrentStreamingSource(Com.Belmerex.Sdk.Modules.StreamingStateEnum streamingState)
        {
            // Without an active program the current source is left unchanged.
            if (ActiveProgram == null) return;

            switch (streamingState)
            {
                // Streaming means the phone; Stopping and Idle map back to the external
                // microphone; states without a case leave the source unchanged.
                case Com.Belmerex.Sdk.Modules.StreamingStateEnum.Streaming:
                    CurrentStreamingSource = StreamingSource.Phone; break;
                case Com.Belmerex.Sdk.Modules.StreamingStateEnum.Stopping:
                case Com.Belmerex.Sdk.Modules.StreamingStateEnum.Idle:
                    CurrentStreamingSource = StreamingSource.ExternalMicrophone; break;
                case Com.Belmerex.Sdk.Modules.StreamingStateEnum.TvEdge:
                    // TvEdge streaming is split by program type: Reception_Edge gives TvEdge,
                    // Media gives Media, and any other program type gives TV.
                    if (ActiveProgram?.ProgramType == ProgramType.Reception_Edge)
                        CurrentStreamingSource = StreamingSource.TvEdge;
                    else if (ActiveProgram?.ProgramType == ProgramType.Media)
                        CurrentStreamingSource = StreamingSource.Media;
                    else
                        CurrentStreamingSource = StreamingSource.TV;
                    break;
            }
        }
    }
}
