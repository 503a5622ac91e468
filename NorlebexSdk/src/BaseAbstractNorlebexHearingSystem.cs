/*
 * Shared base for a hearing system backed by one or two ear-level devices. Subclasses supply the
 * SDK calls (per-side connection state, charging, property refresh, connect), and this class
 * combines them into one system-wide ConnectionState. Connect checks the current state on the UI
 * thread and starts an SDK connection only when the system is neither Connected nor Charging. SDK
 * callbacks for a side connecting, a side closing and a state change go through the Internal*
 * methods, which set ConnectionState from GetConnectionState or from the state already held. After
 * connection, InitAfterConnection refreshes battery data and properties before publishing the
 * final state.
 */
using SdkManager;
using SdkManager.Mvvm;
using System;
using System.Threading.Tasks;

namespace Norlebex.Sdk
{
    public abstract class BaseAbstractNorlebexHearingSystem : BaseHearingSystem
    {
        #region IHearingSystem
        
        /// <summary>
        /// Created on the first read of VolumeCalculatorLeft/Right and then kept; the bool passed
        /// to the constructor selects the left side.
        /// </summary>
        NorlebexVolumeCalculator _VolumeCalculatorLeft;
        NorlebexVolumeCalculator _VolumeCalculatorRight;


        SignalStrenght _BtSignalStrenght;
        /// <summary>
        /// Filled lazily by the battery properties below. Once set, a side keeps the same object
        /// even if HasLeft/HasRight change later.
        /// </summary>
        BatteryInfo _LeftBatteryInfo;
        BatteryInfo _RightBatteryInfo;

        /// <summary>
        /// Runs from this class's constructor, before any subclass constructor body, so overrides
        /// can't rely on state that the subclass constructor sets.
        /// </summary>
        protected abstract void InternalInit();
        internal abstract bool IsBinaural { get; }
        public abstract override bool IsConnected { get; }
        public abstract override bool IsLeftConnected { get; }
        public abstract override bool IsRightConnected { get; }

        protected abstract void ConnectSdk();

        public abstract override string LeftBluetoothName { get; }
        public abstract override string RightBluetoothName { get; }
        public abstract override string BluetoothName { get; }
        public abstract override bool HasLeft { get; }
        public abstract override bool HasRight { get; }
        protected abstract Task RefreshProperties(bool full);

        /// <summary>
        /// Per-side SDK answers that GetConnectionState combines; true selects the left ear.
        /// </summary>
        protected abstract Task<ConnectionState> SideConnectionState(bool isLeft);
        protected abstract Task<bool> IsCharging(bool isLeft);

        protected ObservableRangeCollection<IProgram> _Programs = new ObservableRangeCollection<IProgram>();

        /// <summary>
        /// InternalInit runs first, then Usage and Info are created and Info.Init is started.
        /// RetrieveInfos later awaits Init on both Info and Usage.
        /// </summary>
        internal BaseAbstractNorlebexHearingSystem() {
            InternalInit();
            Usage = new NorlebexHearingSystemUsage();
            Info = new NorlebexInfo();
            ((NorlebexInfo)Info).Init();

        }

        protected override BaseVolumeCalculator VolumeCalculatorLeft =>
            _VolumeCalculatorLeft ?? (_VolumeCalculatorLeft = new NorlebexVolumeCalculator(true, this));

        protected override BaseVolumeCalculator VolumeCalculatorRight =>
            _VolumeCalculatorRight ?? (_VolumeCalculatorRight = new NorlebexVolumeCalculator(false, this));

        public override bool HasMute => true;

        // HACK: NORLEBEX don't have STREAMER
        #region Streamer
        protected override BaseVolumeCalculator VolumeStreamerCalculatorLeft => null;
        protected override BaseVolumeCalculator VolumeStreamerCalculatorRight => null;

        public override bool HasStreamerMute => false;
        public override bool IsStreamerLeftMute { get => true;
            set { }
        }
        public override bool IsStreamerRightMute { get => true; set { } }
        #endregion

        /// <summary>
        /// Returns at once if a connection is already in progress. Otherwise the state check and
        /// the SDK connect run on the UI thread. A system already Connected or Charging only
        /// publishes that state, so ConnectSdk runs only when the link is not up.
        /// </summary>
        async public override void Connect() {
            if (IsConnectionInProgress)
                return;

            await UiThreadRunner.Run(async () => {
                var state = await GetConnectionState();
                if (state == ConnectionState.Connected || state == ConnectionState.Charging) {
                    this.ConnectionState = state;
                    return;
                }

                this.ConnectSdk();
            });
        }
        
        public override void AbortConnection() {
            LogUtils.SdkLog(this, "Abort connection not implemented in Norlebex");
        }

        /// <summary>
        /// Binaural systems need both sides present, while monaural ones need just one. For
        /// example, HasLeft true and HasRight false gives true only when IsBinaural is false.
        /// </summary>
        public override bool IsComplete => IsBinaural ? HasLeft && HasRight : HasLeft || HasRight;

        public override bool IsMfi => false;

        protected override ObservableRangeCollection<IProgram> ProgramsSdk => _Programs;

        public override SignalStrenght BtSignalStrenght => _BtSignalStrenght ?? (_BtSignalStrenght = new EmptySignalStrength());

        public override BatteryInfo LeftBatteryInfo {
            get {
                // Decided on first read: a present left side gets a NorlebexBatteryInfo, and
                // otherwise an EmptyBatteryInfo placeholder is used.
                if (_LeftBatteryInfo == null) {
                    if (HasLeft)
                        _LeftBatteryInfo = new NorlebexBatteryInfo(true);
                    else
                        _LeftBatteryInfo = new EmptyBatteryInfo();
                }
                return _LeftBatteryInfo;
            }
        }

        public override BatteryInfo RightBatteryInfo {
            get {
                if (_RightBatteryInfo == null) {
                    if (HasRight)
                        _RightBatteryInfo = new NorlebexBatteryInfo(false);
                    else
                        _RightBatteryInfo = new EmptyBatteryInfo();
                }
                return _RightBatteryInfo;
            }
        }

        /// <summary>
        /// Awaits Info first and Usage second; both are cast to the Norlebex types created in the
        /// constructor.
        /// </summary>
        protected async Task RetrieveInfos()
        {
            var info = (NorlebexInfo)Info;
            await info.Init();

            var usage = (NorlebexHearingSystemUsage)Usage;
            await usage.Init();
        }

        /// <summary>
        /// Runs the base setup, then updates battery data for present sides only; the as-cast skips
        /// EmptyBatteryInfo placeholders. A full property refresh comes before the state is
        /// recomputed, so observers see the final state only after properties are loaded. Always
        /// returns true.
        /// </summary>
        protected override async Task<bool> InitAfterConnection() {
            await base.InitAfterConnection();
            if (HasLeft)
                (LeftBatteryInfo as NorlebexBatteryInfo)?.UpdateFromSDK();
            if (HasRight)
                (RightBatteryInfo as NorlebexBatteryInfo)?.UpdateFromSDK();
            
            await RefreshProperties(full: true);
            ConnectionState = await GetConnectionState();
            return true;
        }

        protected async void InternalOnConnectCompleted(bool isLeft, bool failed) {
            LogUtils.SdkLog(this, $"Side connected: {(isLeft ? "Left" : "Right")} failed: {failed}");
            // A failure on either side, or an earlier failure, leaves the whole system Failed; a
            // later successful side does not clear it.
            if (failed || ConnectionState == ConnectionState.Failed) {
                ConnectionState = ConnectionState.Failed;
                return;
            }

            if (ConnectionState == ConnectionState.CheckingConnectivity) return; // During the connection process don't care about the other sdk connect complete

            var state = await GetConnectionState();
            if (state == ConnectionState.Charging) // If both charging better to notify my devie is connected
                ConnectionState = ConnectionState.Connected;
            else
                ConnectionState = state;
        }

        /// <summary>
        /// If the system was fully connected and is binaural, losing one ear names the other ear as
        /// the one still up, while it is. In any other case the result is NotConnected.
        /// </summary>
        protected void InternalOnConnectionClosed(bool isLeft) {
            if (ConnectionState == ConnectionState.Connected) {
                if (IsBinaural && (isLeft ? IsRightConnected : IsLeftConnected))
                    ConnectionState = isLeft ? ConnectionState.RightNotConnected : ConnectionState.LeftNotConnected;
                else
                    ConnectionState = ConnectionState.NotConnected;
            }
            else {
                ConnectionState = ConnectionState.NotConnected;
            }
        }

        /// <summary>
        /// async void handler: the partial refresh (full: false) runs on without the caller waiting
        /// for it.
        /// </summary>
        protected async void InternalOnHearingSystemStateChanged() {
            LogUtils.SdkLog(this, "OnHearingSystemStateChanged");
            await RefreshProperties(false);
        }

        /// <summary>
        /// Queries left, then right. Binaural: both Connecting gives Connecting; both Connected
        /// gives Charging if either side charges, else Connected; only left Connected gives
        /// LeftNotConnected, and only right Connected gives RightNotConnected. Anything else, such
        /// as left Connecting with right NotConnected, gives NotConnected. Monaural: only the
        /// present side counts, and its Connected becomes Charging when it charges.
        /// </summary>
        protected async Task<ConnectionState> GetConnectionState() {
            var left = true;
            var right = false;

            var leftState = await SideConnectionState(left);
            var rightState = await SideConnectionState(right);

            ConnectionState state;

            if (IsBinaural) {
                if (leftState == ConnectionState.Connecting && rightState == ConnectionState.Connecting)
                    state = ConnectionState.Connecting;
                else if (leftState == ConnectionState.Connected) {
                    if (rightState == ConnectionState.Connected)
                        state = await IsCharging(left) || await IsCharging(right) ? ConnectionState.Charging : ConnectionState.Connected;
                    else
                        state = ConnectionState.LeftNotConnected;
                }
                else if (rightState == ConnectionState.Connected)
                    state = ConnectionState.RightNotConnected;
                else
                    state = ConnectionState.NotConnected;
            }
            else {
                if(HasLeft)
                    state = leftState == ConnectionState.Connected && await IsCharging(left) ? ConnectionState.Charging : leftState;
                else
                    state = rightState == ConnectionState.Connected && await IsCharging(right) ? ConnectionState.Charging : rightState;
            }

            LogUtils.SdkLog(this, $"SDK GetConnectionState {state}");
            return state;
        }

        #endregion
    }
}
