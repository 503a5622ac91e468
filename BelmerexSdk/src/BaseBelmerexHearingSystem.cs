/*
 * Adapts a Belmerex hearing-aid pair to the shared BaseHearingSystem contract and leaves device
 * access to subclasses through abstract hooks for connection state, mute and program loading. The
 * public mute properties check that side's connection before they call GetMute or SetMute.
 * OnHearingAidMuteChanged and OnHearingAidVolumeChanged turn a side flag and a streamer flag into
 * the matching property name for RaisePropertyChanged. Volume calculators, signal strength and
 * battery info are created on first read and then cached. Setting CurrentStreamingSource to a new
 * value raises OnStreamingSourceChanged, which programs subscribe to, and then refreshes the
 * streamer mute and volume properties.
 */
using Com.Belmerex.Blegenericmodule.Ble;
using Com.Belmerex.Sdk.Listeners;
using Com.Belmerex.Sdk.Modules;
using SdkManager;
using SdkManager.Mvvm;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using static SdkManager.HearingSystemUsage;
using static Com.Belmerex.Sdk.Modules.ScanningState;
using ConnectionState = SdkManager.ConnectionState;

namespace Belmerex.Sdk
{
    public abstract class BaseBelmerexHearingSystem : BaseHearingSystem
    {
        private SignalStrenght _BtSignalStrenght = null;
        private BatteryInfo _BatteryInfo = null;
        private BelmerexVolumeCalculator _VolumeCalculatorLeft = null, _VolumeCalculatorRight = null;
        private BelmerexVolumeCalculator _VolumeStreamerCalculatorLeft = null, _VolumeStreamerCalculatorRight = null;
        private StreamingSource _CurrentStreamingSource;

        protected BaseBelmerexHearingSystem() : base()
        {
            // Installs the Belmerex usage and info objects. BelmerexInfo later finds its system
            // through SDKManager.Instance.PairedDevice, not through this instance.
            Usage = new BelmerexHearingSystemUsage();
            Info = new BelmerexInfo();
        }

        #region isConnected
        public override bool IsConnected
        {
            get
            {
                // Reports connected only when every side the fitting needs is connected: Bilateral
                // needs both sides, LeftOnly and RightOnly need one. Any other configuration
                // counts as not connected.
                switch (FittingConfiguration)
                {
                    case HearingSystemFittingConfiguration.Bilateral:
                        return IsLeftConnected && IsRightConnected;
                    case HearingSystemFittingConfiguration.LeftOnly:
                        return IsLeftConnected;
                    case HearingSystemFittingConfiguration.RightOnly:
                        return IsRightConnected;
                    default: return false;
                }
            }
        }

        public override void AbortConnection()
        {
            // Only sets the reported state to Disconnected; nothing in this method acts on the
            // device link.
            ConnectionState = ConnectionState.Disconnected;
        }
        #endregion

        #region SDK Events

        protected void InternalInit()
        {
            
        }

        protected void OnHearingAidConnectionStateChanged()
        {
            // A null from the subclass means no state could be mapped, so the current
            // ConnectionState is kept rather than overwritten.
            var state = GetConnectionState();
            if (state != null)
                ConnectionState = (ConnectionState)state;
        }

        protected abstract ConnectionState? GetConnectionState();
        #endregion

        #region Mute
        public override bool HasMute => true;
        public override bool HasStreamerMute => true;

        public override bool IsLeftMute
        {
            get
            {
                // A disconnected side reads as unmuted and ignores writes, so GetMute and SetMute
                // are called only for a connected side. The same guard is repeated in the other
                // three mute properties.
                if (!IsLeftConnected)
                    return false;
                return GetMute(true, false);
            }
            set
            {
                if (!IsLeftConnected)
                    return;
                SetMute(true, value, false);
            }
        }

        public override bool IsRightMute
        {
            get
            {
                if (!IsRightConnected)
                    return false;
                return GetMute(false, false);
            }
            set
            {
                if (!IsRightConnected)
                    return;
                SetMute(false, value, false);
            }
        }

        public override bool IsStreamerLeftMute
        {
            get
            {
                if (!IsLeftConnected)
                    return false;
                return GetMute(true, true);
            }
            set
            {
                if (!IsLeftConnected)
                    return;
                SetMute(true, value, true);
            }
        }

        public override bool IsStreamerRightMute
        {
            get
            {
                if (!IsRightConnected)
                    return false;
                return GetMute(false, true);
            }
            set
            {
                if (!IsRightConnected)
                    return;
                SetMute(false, value, true);
            }
        }

        /// <summary>
        /// isLeft picks the side and isStreamer picks the streaming mute instead of the main one.
        /// The four mute properties above are the callers shown here.
        /// </summary>
        protected abstract bool GetMute(bool isLeft, bool isStreamer);
        protected abstract void SetMute(bool isLeft, bool value, bool isStreamer);

        protected void OnHearingAidMuteChanged(bool isLeft, bool isStreamer)
        {
            // Maps the two flags to one of four property names so bindings re-read the getter the
            // device event affected. For example, isLeft=true with isStreamer=false gives
            // IsLeftMute.
            var name = isLeft
                ? (isStreamer ? nameof(IsStreamerLeftMute) : nameof(IsLeftMute))
                : (isStreamer ? nameof(IsStreamerRightMute) : nameof(IsRightMute));

            RaisePropertyChanged(name);
        }
        #endregion

        #region BTSignalStrenght

        // *** BT - SIGNAL STRENGTH *** 

        public override SignalStrenght BtSignalStrenght => _BtSignalStrenght ??= new EmptySignalStrength();
        #endregion

        #region BatteryInfo
        ///*** BATTERY - VOLTAGE  *** 
        public override BatteryInfo LeftBatteryInfo => _BatteryInfo ??= new EmptyBatteryInfo();
        /// <summary>
        /// Left and right share the single _BatteryInfo field, so both sides return the same cached
        /// EmptyBatteryInfo object.
        /// </summary>
        public override BatteryInfo RightBatteryInfo => _BatteryInfo ??= new EmptyBatteryInfo();
        #endregion

        #region Main Volume
        /// <summary>
        /// Each calculator is built once, on first use, with its side and streamer flags and this
        /// system. The flags decide which volume property name the calculator tags itself with.
        /// </summary>
        protected override BaseVolumeCalculator VolumeCalculatorLeft => _VolumeCalculatorLeft ??= new BelmerexVolumeCalculator(true, false, this);
        protected override BaseVolumeCalculator VolumeCalculatorRight => _VolumeCalculatorRight ??= new BelmerexVolumeCalculator(false, false, this);
        protected override BaseVolumeCalculator VolumeStreamerCalculatorLeft => _VolumeStreamerCalculatorLeft ??= new BelmerexVolumeCalculator(true, true, this);
        protected override BaseVolumeCalculator VolumeStreamerCalculatorRight => _VolumeStreamerCalculatorRight ??= new BelmerexVolumeCalculator(false, true, this);

        protected void OnHearingAidVolumeChanged(bool isLeft, bool isStreamer)
        {
            // Uses the same mapping as the mute handler and yields LeftVolume, RightVolume,
            // StreamerLeftVolume or StreamerRightVolume.
            var name = isLeft
                ? (isStreamer ? nameof(StreamerLeftVolume) : nameof(LeftVolume))
                : (isStreamer ? nameof(StreamerRightVolume) : nameof(RightVolume));

            RaisePropertyChanged(name);
        }
        #endregion

        #region Programs

        /// <summary>
        /// Backing list for ProgramsSdk; the same instance is returned on every read.
        /// </summary>
        private ObservableRangeCollection<IProgram> _Programs = new ObservableRangeCollection<IProgram>();

        protected override ObservableRangeCollection<IProgram> ProgramsSdk => _Programs;

        protected abstract Task<bool> PopulatePrograms();


        /// <summary>
        /// Does nothing unless connected. A count that differs from the cached list in either
        /// direction, such as 4 reported against 3 held, reloads the list through PopulatePrograms.
        /// An equal count keeps the list and only reports that the active program may have changed.
        /// </summary>
        protected async void OnProgramListChanged(int newProgramCount)
        {
            if (ConnectionState != ConnectionState.Connected)
                return;

            if(newProgramCount > ProgramsSdk.Count)
            {
                await PopulatePrograms();
            }
            else if(ProgramsSdk.Count > newProgramCount)
            {
                await PopulatePrograms();
            }
            else
            {
                RaiseActiveProgramChangedFromHA();
            }
        }

        #endregion

        #region StreamingSource

        /// <summary>
        /// True for every source except AudioStreamer and RemoteMicrophone.
        /// </summary>
        private bool IsOnAdjustableStreaming
        {
            get
            {
                switch (CurrentStreamingSource)
                {
                    case StreamingSource.AudioStreamer:
                    case StreamingSource.RemoteMicrophone:
                        return false;
                    default:
                        return true;
                }
            }
        }


        internal event Action<StreamingSource> OnStreamingSourceChanged;

        internal StreamingSource CurrentStreamingSource
        {
            get => _CurrentStreamingSource;
            set
            {
                // Assigning the same source again is dropped, so subscribers and bindings fire
                // only on a real change. Subscribers, such as programs updating HasStreamer, run
                // before the property notifications.
                if (value == _CurrentStreamingSource)
                    return;
                _CurrentStreamingSource = value;
                OnStreamingSourceChanged?.Invoke(_CurrentStreamingSource);
                RaisePropertyChangedAfterStreamingSourceChange();
            }
        }

        private void RaisePropertyChangedAfterStreamingSourceChange()
        {
            // Streamer mute and volume are re-announced only when the new source is adjustable.
            // After a switch to AudioStreamer or RemoteMicrophone, no notification is raised.
            if (IsOnAdjustableStreaming)
            {
                //*** MUTE STREAMING ***/
                RaisePropertyChanged(nameof(IsStreamerLeftMute));
                RaisePropertyChanged(nameof(IsStreamerRightMute));
                //* VOLUME STREAMING  * **/
                RaisePropertyChanged(nameof(StreamerLeftVolume));
                RaisePropertyChanged(nameof(StreamerRightVolume));
            }
        }
        #endregion
    }
}
