/*
 * Adapts the hearing model's current hearing system, a left and a right instrument, to the SDK's
 * BaseHearingSystem contract. Scanning supplies side devices and advertisement packages through
 * the constructors and SaveContra. Names, connection state, mute, volume, programs and streaming
 * source are read from and written to the wrapped IHearingSystem. Assigning HearingSystem moves
 * instrument PropertyChanged subscriptions from the old system to the new one.
 * InstrumentProperty_Changed then recomputes ConnectionState through GetConnectionState, forwards
 * changes to the battery infos, and re-raises the SDK property names tied to the changed
 * instrument property. Connect subscribes to discovery and current-system events, and Disconnect
 * removes those subscriptions and clears the system.
 */
using BLE;
using Common;
using Model;
using SdkManager;
using SdkManager.FirmwareUpdate;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IProgram = SdkManager.IProgram;
using IHearingSystem = Model.IHearingSystem;
using Mvvm = SdkManager.Mvvm;

namespace Dranoza.Sdk
{

    public class GnHearingSystem : BaseHearingSystem
    {

        #region properties
        /// <summary>
        /// Resolved again on every access from the SDK singleton's manufacturer. It is null when
        /// the manufacturer is not a GnManufacturer, which is why Disconnect reaches it through
        /// null-conditional access.
        /// </summary>
        private IConnectionManager ConnectionManager => (BaseSDKManager.Instance.Manufacturer as GnManufacturer)?.ConnectionManager;


        /// <summary>
        /// Per-side device and advertisement slots. The scanning constructor and SaveContra fill
        /// them, and Connect clears them. A non-null device makes HasLeft or HasRight true even
        /// before the hearing system reports that side.
        /// </summary>
        internal IBLEDevice LeftDevice;
        internal IBLEDevice RightDevice;
        private BLEAdvertisementPackage LeftAdv;
        private BLEAdvertisementPackage RightAdv;
        /// <summary>
        /// Fixed at construction. IsMfi reads it to decide whether to defer to the scanner's MFi
        /// configuration.
        /// </summary>
        internal readonly PairingType PairingType;

        private IHearingSystem _HearingSystem;
        /// <summary>
        /// The setter detaches from the old system before it attaches to the new one, so an
        /// instrument never carries the handler twice. Reassigning the same system ends with one
        /// subscription. Assigning null only detaches.
        /// </summary>
        internal IHearingSystem HearingSystem
        {
            get => _HearingSystem;
            set
            {
                DetachListeners(_HearingSystem);
                AttachListeners(value);
                _HearingSystem = value;
            }
        }



        /// <summary>
        /// Created on first read and kept for the object's lifetime.
        /// </summary>
        public override SignalStrenght BtSignalStrenght => _BtSignalStrenght ?? (_BtSignalStrenght = new GnSignalStrenght(this));

        /// <summary>
        /// The type is chosen once, on first read: GnBatteryInfo if a left side is known at that
        /// moment, otherwise EmptyBatteryInfo. The cached choice is not revisited if a left side
        /// appears later.
        /// </summary>
        public override BatteryInfo LeftBatteryInfo
        {
            get
            {
                if (_LeftBatteryInfo == null)
                {
                    if (HasLeft)
                        _LeftBatteryInfo = new GnBatteryInfo(isLeft: true);
                    else
                        _LeftBatteryInfo = new EmptyBatteryInfo();
                }
                return _LeftBatteryInfo;
            }
        }

        /// <summary>
        /// Same lazy, one-time choice as the left side, based on HasRight at first read.
        /// </summary>
        public override BatteryInfo RightBatteryInfo
        {
            get
            {
                if (_RightBatteryInfo == null)
                {
                    if (HasRight)
                        _RightBatteryInfo = new GnBatteryInfo(isLeft: false);
                    else
                        _RightBatteryInfo = new EmptyBatteryInfo();
                }
                return _RightBatteryInfo;
            }
        }

        private SignalStrenght _BtSignalStrenght;
        private BatteryInfo _LeftBatteryInfo;
        private BatteryInfo _RightBatteryInfo;
        #endregion


        /// <summary>
        /// Requires the SDK manufacturer to be a GnManufacturer, because its HearingModel is read
        /// without a null check. Setting HearingSystem through the property also attaches the
        /// instrument listeners. IsRfuEnabled falls back to false when the model has no current
        /// system.
        /// </summary>
        internal GnHearingSystem(PairingType pairingType)
        {
            var hearingModel = (BaseSDKManager.Instance.Manufacturer as GnManufacturer).HearingModel;
            HearingSystem = hearingModel.CurrentHearingSystem;
            PairingType = pairingType;
            IsRfuEnabled = HearingSystem?.IsRfuEnabled() ?? false;
            Usage = new GnHearingSystemUsage(HearingSystem);
            Info = new GnInfo();
        }

        /// <summary>
        /// Runs the base constructor first, then stores the one scanned device in the slot that
        /// adv.IsLeftSide selects. The opposite slot stays null until SaveContra accepts a partner.
        /// </summary>
        internal GnHearingSystem(IBLEDevice device, BLEAdvertisementPackage adv, PairingType pairingType) : this(pairingType)
        {
            if (adv.IsLeftSide)
            {
                LeftAdv = adv;
                LeftDevice = device;
            }
            else
            {
                RightAdv = adv;
                RightDevice = device;
            }
        }

        /// <summary>
        /// Falls back in order: the left instrument's model number, then the advertised shortened
        /// name, then the BLE device name, each prefixed with "Left ". For example, with no left
        /// instrument and an advertised name "X", the result is "Left X". It is null when none of
        /// these is available.
        /// </summary>
        public override string LeftBluetoothName
        {
            get
            {
                if (HearingSystem.HasLeft()) return "Left " + HearingSystem.HILeft.Info.ModelNumber;
                if (!string.IsNullOrWhiteSpace(LeftAdv?.ShortenedLocalName)) return "Left " + LeftAdv?.ShortenedLocalName;
                if (LeftDevice != null) return "Left " + LeftDevice.Name;
                return null;
            }
        }

        /// <summary>
        /// Same fallback chain as LeftBluetoothName, applied to the right-side sources with the
        /// "Right " prefix.
        /// </summary>
        public override string RightBluetoothName
        {
            get
            {
                if (HearingSystem.HasRight()) return "Right " + HearingSystem.HIRight.Info.ModelNumber;
                if (!string.IsNullOrWhiteSpace(RightAdv?.ShortenedLocalName)) return "Right " + RightAdv?.ShortenedLocalName;
                if (RightDevice != null) return "Right " + RightDevice.Name;
                return null;
            }
        }

        /// <summary>
        /// Joins the side names that are not blank with " / ", giving "Left A / Right B" for a
        /// pair. A single side gives just that side's name. No side gives an empty string.
        /// </summary>
        public override string BluetoothName
        {
            get
            {
                var names = new List<string>();
                var leftName = LeftBluetoothName;
                if (!String.IsNullOrWhiteSpace(leftName))
                    names.Add(leftName);
                var rightName = RightBluetoothName;
                if (!String.IsNullOrWhiteSpace(rightName))
                    names.Add(rightName);
                return String.Join(" / ", names);
            }
        }

        /// <summary>
        /// True only when every present side reports Connected, so a missing side does not count
        /// against the result. A present side with no hearing system or no instrument object yields
        /// false, because the null state is not Connected. With neither side present, the result is
        /// true.
        /// </summary>
        public override bool IsConnected
        {
            get
            {
                if (HasLeft && HearingSystem?.HILeft?.State != HearingInstrumentState.Connected)
                    return false;
                if (HasRight && HearingSystem?.HIRight?.State != HearingInstrumentState.Connected)
                    return false;
                return true;
            }
        }


        /// <summary>
        /// Builds one entry per present side, left before right, converting each instrument with
        /// ToCloudHelperHIDataModel.
        /// </summary>
        public override List<CloudHelperHIDataModel> CloudHelperHIDataModel
        {
            get
            {
                var list = new List<CloudHelperHIDataModel>();
                if (HasLeft)
                {
                    var obj = HearingSystem.HILeft;
                    list.Add(obj.ToCloudHelperHIDataModel());
                }

                if (HasRight)
                {
                    var obj = HearingSystem.HIRight;
                    list.Add(obj.ToCloudHelperHIDataModel());
                }


                return list;
            }

        }


        /// <summary>
        /// The side must be known and its instrument must report Connected. A missing hearing
        /// system or instrument gives false.
        /// </summary>
        public override bool IsLeftConnected => this.HasLeft && this.HearingSystem?.HILeft?.State == HearingInstrumentState.Connected;
        public override bool IsRightConnected => this.HasRight && this.HearingSystem?.HIRight?.State == HearingInstrumentState.Connected;

        #region Volume

        /// <summary>
        /// Created lazily and cached. The streamer calculators further down use the same side flag
        /// and differ only in their second constructor argument.
        /// </summary>
        protected override BaseVolumeCalculator VolumeCalculatorLeft => _VolumeCalculatorLeft ?? (_VolumeCalculatorLeft = new GnVolumeCalculator(true, false, this));
        protected override BaseVolumeCalculator VolumeCalculatorRight => _VolumeCalculatorRight ?? (_VolumeCalculatorRight = new GnVolumeCalculator(false, false, this));

        private GnVolumeCalculator _VolumeCalculatorLeft;
        private GnVolumeCalculator _VolumeCalculatorRight;
        #endregion

        #region Mute

        public override bool HasMute => true;

        /// <summary>
        /// Reads false when there is no system or no left instrument. Writes are dropped unless the
        /// left side is connected. The whole MicrophoneVolume value is assigned back after Muted
        /// changes, and that assignment is what carries the change to the instrument.
        /// </summary>
        public override bool IsLeftMute
        {
            get => this.HearingSystem?.HILeft?.MicrophoneVolume.Muted ?? false;
            set
            {
                if (!IsLeftConnected)
                    return;

                var volume = this.HearingSystem.HILeft.MicrophoneVolume;
                volume.Muted = value;
                this.HearingSystem.HILeft.MicrophoneVolume = volume;
                this.RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Mirror of IsLeftMute for the right instrument, with the same connected guard and
        /// write-back of MicrophoneVolume.
        /// </summary>
        public override bool IsRightMute
        {
            get => this.HearingSystem?.HIRight?.MicrophoneVolume.Muted ?? false;
            set
            {
                if (!IsRightConnected)
                    return;

                var volume = this.HearingSystem.HIRight.MicrophoneVolume;
                volume.Muted = value;
                this.HearingSystem.HIRight.MicrophoneVolume = volume;
                this.RaisePropertyChanged();
            }
        }
        #endregion

        #region Streamer
        /// <summary>
        /// Streamer calculators, built lazily like the microphone ones but with the second argument
        /// set to true.
        /// </summary>
        protected override BaseVolumeCalculator VolumeStreamerCalculatorLeft => _VolumeStreamerCalculatorLeft ?? (_VolumeStreamerCalculatorLeft = new GnVolumeCalculator(true, true, this));
        protected override BaseVolumeCalculator VolumeStreamerCalculatorRight => _VolumeStreamerCalculatorRight ?? (_VolumeStreamerCalculatorRight = new GnVolumeCalculator(false, true, this));

        private GnVolumeCalculator _VolumeStreamerCalculatorLeft;
        private GnVolumeCalculator _VolumeStreamerCalculatorRight;

        public override bool HasStreamerMute => true;

        /// <summary>
        /// Streamer mute only applies while the active program has a streamer. Otherwise it reads
        /// false and ignores writes. Unlike microphone mute, it has no connected check, and it
        /// writes back the whole DeviceVolume after changing Muted.
        /// </summary>
        public override bool IsStreamerLeftMute
        {
            get
            {
                if (this.ActiveProgram == null || !this.ActiveProgram.HasStreamer)
                    return false;

                return this.HearingSystem.HILeft.DeviceVolume.Muted;
            }
            set
            {
                if (this.ActiveProgram == null || !this.ActiveProgram.HasStreamer)
                    return;

                var volume = this.HearingSystem.HILeft.DeviceVolume;
                volume.Muted = value;
                this.HearingSystem.HILeft.DeviceVolume = volume;
                this.RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Right-side counterpart of IsStreamerLeftMute, gated on the active program's streamer in
        /// the same way.
        /// </summary>
        public override bool IsStreamerRightMute
        {
            get
            {
                if (this.ActiveProgram == null || !this.ActiveProgram.HasStreamer)
                    return false;

                return this.HearingSystem.HIRight.DeviceVolume.Muted;
            }
            set
            {
                if (this.ActiveProgram == null || !this.ActiveProgram.HasStreamer)
                    return;

                var volume = this.HearingSystem.HIRight.DeviceVolume;
                volume.Muted = value;
                this.HearingSystem.HIRight.DeviceVolume = volume;
                this.RaisePropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// A side counts as present if scanning found its device or the hearing system reports it.
        /// </summary>
        public override bool HasLeft => LeftDevice != null || HearingSystem.HasLeft();
        public override bool HasRight => RightDevice != null || HearingSystem.HasRight();
        /// <summary>
        /// Checks whether both side devices were found by scanning, or else compares the partner
        /// network ids in the stored advertisements against zero.
        /// </summary>
        public override bool IsComplete => (LeftDevice != null && RightDevice != null) || LeftAdv?.OtherNetworkId != 0 && RightAdv?.OtherNetworkId != 0;

        /// <summary>
        /// Storage and Undecided pairing defer to the scanner's MfiConfiguration, where any value
        /// other than None means MFi. Every other pairing type is MFi only when it is
        /// PairingType.Mfi.
        /// </summary>
        public override bool IsMfi => (PairingType == PairingType.Storage || PairingType == PairingType.Undecided) ? BaseSDKManager.Instance.ManufacturerScanner.MfiConfiguration != MfiPairingConfiguration.None : PairingType == PairingType.Mfi;

        /// <summary>
        /// Accepts a device only as the partner of the side already stored: its own network id must
        /// equal the partner id advertised by the opposite side. For example, a stored right
        /// advertisement with OtherNetworkId 7 and an incoming left one with OwnNetworkId 7 fill
        /// the left slot and return true. With no opposite advertisement stored, or on a mismatch,
        /// it returns false and changes nothing. An existing entry for the matched side is
        /// replaced.
        /// </summary>
        internal bool SaveContra(IBLEDevice device, BLEAdvertisementPackage adv)
        {
            if (adv.IsLeftSide && (RightAdv?.OtherNetworkId == adv?.OwnNetworkId))
            {
                LeftAdv = adv;
                LeftDevice = device;
                return true;
            }

            if (!adv.IsLeftSide && (LeftAdv?.OtherNetworkId == adv?.OwnNetworkId))
            {
                RightAdv = adv;
                RightDevice = device;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Prefers the left instrument when the system reports a left side, then the right. The
        /// last fallback returns whichever instrument object exists even if the system does not
        /// report that side. Program lists and the selected index are read from this instrument.
        /// </summary>
        internal IHearingInstrument MainInstrument
        {
            get
            {
                if (HearingSystem.HasLeft())
                    return HearingSystem.HILeft;

                if (HearingSystem.HasRight())
                    return HearingSystem.HIRight;

                return HearingSystem?.HILeft ?? HearingSystem?.HIRight;
            }
        }
        #region programs

        /// <summary>
        /// Built once, on the first read that finds the list empty and a main instrument present.
        /// The program count comes from MainInstrument. For each index, the same-index program from
        /// every present side goes into one GnProgram, so each present side must have at least that
        /// many programs. For example, three programs on a pair give three GnProgram objects
        /// wrapping two entries each. After it is filled, this getter never rebuilds it.
        /// </summary>
        private Mvvm.ObservableRangeCollection<IProgram> AllPrograms
        {
            get
            {
                if (!_AllPrograms.Any() && MainInstrument != null)
                {
                    List<IProgram> programs = new List<IProgram>();
                    for (int index = 0; index < MainInstrument.AvailablePrograms?.Count; index++)
                    {
                        var list = new List<Model.IProgram>(2);
                        if (HearingSystem.HasLeft())
                            list.Add(HearingSystem.HILeft.AvailablePrograms[index]);
                        if (HearingSystem.HasRight())
                            list.Add(HearingSystem.HIRight.AvailablePrograms[index]);

                        IProgram program = new GnProgram(list, this);
                        programs.Add(program);
                    }

                    _AllPrograms.ReplaceRange(programs);
                }

                return _AllPrograms;
            }
        }

        /// <summary>
        /// Cache for AllPrograms. It includes auto programs, so ActiveProgram can resolve an auto
        /// program that the visible list leaves out.
        /// </summary>
        private Mvvm.ObservableRangeCollection<IProgram> _AllPrograms = new Mvvm.ObservableRangeCollection<IProgram>();

        /// <summary>
        /// The visible program list. InitAfterConnection fills it once, with only the non-auto
        /// entries from AllPrograms.
        /// </summary>
        protected override Mvvm.ObservableRangeCollection<IProgram> ProgramsSdk => _Programs;
        private Mvvm.ObservableRangeCollection<IProgram> _Programs = new Mvvm.ObservableRangeCollection<IProgram>();

        /// <summary>
        /// Finds the program whose Id equals the main instrument's selected index cast to int. This
        /// is the same Id-to-Index correspondence that SetActiveProgram uses. The result is null
        /// when there is no main instrument or no program matches.
        /// </summary>
        protected override IProgram GetActiveProgram()
        {
            if (AllPrograms == null | MainInstrument == null)
                return null;

            return AllPrograms?.FirstOrDefault(x => x.Id == (int)MainInstrument.SelectedProgramIndex);
        }

        /// <summary>
        /// Id of the last active program seen on a selection change. Starting at int.MinValue
        /// ensures the first auto program selected is always reported.
        /// </summary>
        private int LastProgramNotified = int.MinValue;
        /// <summary>
        /// Looks up the instrument program whose Index equals value.Id and asks the hearing system,
        /// not a single instrument, to select it. It returns true only when a change was requested.
        /// A null value, an unknown Id, or the already-selected program returns false and sends
        /// nothing.
        /// </summary>
        protected override bool SetActiveProgram(IProgram value)
        {
            if (value == null)
            {
                return false;
            }

            var selectedProgram = MainInstrument?.AvailablePrograms?.FirstOrDefault(x => (int)x.Index == value.Id);
            if (selectedProgram != null && MainInstrument.SelectedProgramIndex != selectedProgram.Index)
            {
                this.SdkLog($"[GN] setting program {selectedProgram.Name} at {selectedProgram.Index}");
                HearingSystem.SetSelectedProgramIndex(selectedProgram.Index);
                return true;
            }

            return false;

        }

        #endregion

        /// <summary>
        /// After the base initialisation, refreshes the RFU flag, because the system may differ
        /// from the one seen at construction. The visible program list is filled and ActiveProgram
        /// is re-raised inside UiThreadRunner.Run. Usage initialisation is awaited last, and the
        /// method reports true once all of this completes.
        /// </summary>
        protected override async Task<bool> InitAfterConnection()
        {
            await base.InitAfterConnection();
            IsRfuEnabled = HearingSystem?.IsRfuEnabled() ?? false;

            await UiThreadRunner.Run(() =>
            {
                if (!this._Programs.Any() && MainInstrument != null)
                {
                    this._Programs.ReplaceRange(this.AllPrograms.Where(x => !x.IsAutoProgram));
                }

                this.RaisePropertyChanged(nameof(ActiveProgram));
            });

            var gnUsage = (Usage as GnHearingSystemUsage);
            await gnUsage.Init();

         
            return true;
        }

        /// <summary>
        /// Returns at once while a connection is already in progress. Removing each handler before
        /// adding it keeps a single subscription when Connect runs repeatedly. Assigning
        /// HearingSystem from the model's current system re-wires the instrument listeners before
        /// the state is evaluated.
        /// </summary>
        public async override void Connect()
        {
            if (IsConnectionInProgress)
                return;

            //in case we have not disconnected and forgotten a device
            LeftDevice = RightDevice = null;
            LeftAdv = RightAdv = null;

            ConnectionState = ConnectionState.Connecting;

            ConnectionManager.DiscoverStateChanged -= ConnectionManager_DiscoverStateChanged;
            ConnectionManager.DiscoverStateChanged += ConnectionManager_DiscoverStateChanged;

            var model = await Singleton.Get<IHearingModel>();
            var newHearingSystem = model?.CurrentHearingSystem;
            model.CurrentHearingSystemChanged -= HearingModel_CurrentHearingSystemChanged;
            model.CurrentHearingSystemChanged += HearingModel_CurrentHearingSystemChanged;
            HearingSystem = newHearingSystem;

            // Only a state that is already connected is applied immediately. Every other outcome
            // leaves Connecting until an instrument or system event recomputes it.
            var connectionState = GetConnectionState();
            if (connectionState == ConnectionState.Connected)
                ConnectionState = connectionState.Value;
        }

        /// <summary>
        /// Moves through Disconnecting to Disconnected. DisconnectAsync is not awaited, so only
        /// exceptions thrown before its first await are caught and logged here. Clearing
        /// HearingSystem detaches every instrument listener. The model event is unsubscribed by
        /// blocking on the singleton task.
        /// </summary>
        public override void Disconnect()
        {
            ConnectionState = ConnectionState.Disconnecting;

            try
            {
                ConnectionManager?.DisconnectAsync();

            }
            catch (Exception ex)
            {
                this.SdkLog(ex.ToString());
            }
            if (ConnectionManager != null)
                ConnectionManager.DiscoverStateChanged -= ConnectionManager_DiscoverStateChanged;
            HearingSystem = null;
            Singleton.Get<IHearingModel>().Result.CurrentHearingSystemChanged-= HearingModel_CurrentHearingSystemChanged;
            // Disconnect ends in Disconnected even while the asynchronous disconnect may still be
            // running.
            ConnectionState = ConnectionState.Disconnected;
        }
        public override void AbortConnection()
        {
        }


        /// <summary>
        /// Logs every discovery update but changes ConnectionState only when the idle status is one
        /// of BaseGnPairer.FailedStatuses, setting Failed. Any other status leaves the state as it
        /// is.
        /// </summary>
        private void ConnectionManager_DiscoverStateChanged(ConnectionManagerDiscoverState discoverState, ConnectionManagerDiscoverIdleStatus discoverIdleStatus)
        {
            this.SdkLog($"DiscoverState: {discoverState} \t DiscoverIdleStatus: { discoverIdleStatus}");
            if (BaseGnPairer.FailedStatuses.Contains(discoverIdleStatus))
            {
                ConnectionState = ConnectionState.Failed;
            }
        }

        /// <summary>
        /// Returns null when there is no hearing system, and callers keep their current state on
        /// null. Single fittings look only at the fitted side's instrument. In every branch,
        /// connected-while-charging takes precedence over the instrument state. In a single
        /// fitting, states other than Paired, Connecting and Connected leave the result null.
        /// </summary>
        private ConnectionState? GetConnectionState()
        {
            ConnectionState? connectionState = null;
            if (this.HearingSystem == null)
                return connectionState;

            this.SdkLog($"FittingConfiguration: {this.FittingConfiguration}");
            if (this.FittingConfiguration == HearingSystemFittingConfiguration.SingleLeft || this.FittingConfiguration == HearingSystemFittingConfiguration.SingleRight)
            {
                var hi = this.FittingConfiguration == HearingSystemFittingConfiguration.SingleLeft ? this.HearingSystem.HILeft : this.HearingSystem.HIRight;
                this.SdkLog($"instrument {hi.Side} : {hi.State} BatteryChargerState: {hi.BatteryChargerState}");

                if (hi.IsConnectedWhileCharging())
                    connectionState = ConnectionState.ConnectedWhileCharging;
                else
                {
                    switch (hi.State)
                    {
                        case HearingInstrumentState.Paired:
                            connectionState = ConnectionState.Disconnected;
                            break;
                        case HearingInstrumentState.Connecting:
                            connectionState = ConnectionState.Connecting;
                            break;
                        case HearingInstrumentState.Connected:
                            connectionState = ConnectionState.Connected;
                            break;
                    }
                }
            }
            else
            {
                // In a non-single fitting, both instrument objects are read and logged. The result
                // depends on the combination of the two states.
                var left = this.HearingSystem.HILeft;
                this.SdkLog($"instrument {left.Side} : {left.State} BatteryChargerState: {left.BatteryChargerState}");
                var right = this.HearingSystem.HIRight;
                this.SdkLog($"instrument {right.Side} : {right.State} BatteryChargerState: {right.BatteryChargerState}");

                if (left.IsConnectedWhileCharging() || right.IsConnectedWhileCharging())
                    connectionState = ConnectionState.ConnectedWhileCharging;
                else
                {
                    // For a pair, one side connecting gives Connecting. Example: left Connected with
                    // right Paired gives ConnectedLeft, while left Paired with right Connected
                    // gives ConnectedRight.
                    switch (left.State)
                    {
                        // Both sides NotUsed gives default(ConnectionState), the enum's zero
                        // value. A lone used right side maps its own state directly.
                        case HearingInstrumentState.NotUsed:
                            switch (right.State)
                            {
                                case HearingInstrumentState.NotUsed:
                                    connectionState = default(ConnectionState);
                                    break;
                                case HearingInstrumentState.Paired:
                                    connectionState = ConnectionState.Disconnected;
                                    break;
                                case HearingInstrumentState.Connecting:
                                    connectionState = ConnectionState.Connecting;
                                    break;
                                case HearingInstrumentState.Connected:
                                    connectionState = ConnectionState.Connected;
                                    break;
                            }
                            break;
                        // Left Paired with right NotUsed or Paired gives Disconnected. Only a
                        // connected right side lifts this to ConnectedRight.
                        case HearingInstrumentState.Paired:
                            switch (right.State)
                            {
                                case HearingInstrumentState.NotUsed:
                                    connectionState = ConnectionState.Disconnected;
                                    break;
                                case HearingInstrumentState.Paired:
                                    connectionState = ConnectionState.Disconnected;
                                    break;
                                case HearingInstrumentState.Connecting:
                                    connectionState = ConnectionState.Connecting;
                                    break;
                                case HearingInstrumentState.Connected:
                                    connectionState = ConnectionState.ConnectedRight;
                                    break;
                            }
                            break;
                        // Left Connecting gives Connecting whatever the right side reports.
                        case HearingInstrumentState.Connecting:
                            connectionState = ConnectionState.Connecting;
                            break;
                        // Left Connected with right NotUsed counts as fully Connected, since no
                        // second side is expected.
                        case HearingInstrumentState.Connected:
                            switch (right.State)
                            {
                                case HearingInstrumentState.NotUsed:
                                    connectionState = ConnectionState.Connected;
                                    break;
                                case HearingInstrumentState.Paired:
                                    connectionState = ConnectionState.ConnectedLeft;
                                    break;
                                case HearingInstrumentState.Connecting:
                                    connectionState = ConnectionState.Connecting;
                                    break;
                                case HearingInstrumentState.Connected:
                                    connectionState = ConnectionState.Connected;
                                    break;
                            }
                            break;
                    }
                }
            }
            return connectionState;
        }
        /// <summary>
        /// Swaps in the new system, which moves the instrument listeners, then applies the
        /// recomputed state only when GetConnectionState gives a value.
        /// </summary>
        private void HearingModel_CurrentHearingSystemChanged(IHearingSystem oldHearingSystem, IHearingSystem newHearingSystem)
        {
            this.SdkLog("Hearing System Changed!");
            this.HearingSystem = newHearingSystem;
            var state = GetConnectionState();

            if (state.HasValue)
                ConnectionState = state.Value;
        }

        /// <summary>
        /// Skips sides marked NotUsed. A side that leaves NotUsed later is not subscribed until
        /// HearingSystem is assigned again.
        /// </summary>
        private void AttachListeners(IHearingSystem system)
        {
            if (system == null)
                return;

            foreach (var hiSide in new[] { system.HILeft, system.HIRight })
            {
                if (hiSide.State == HearingInstrumentState.NotUsed)
                    continue;
                hiSide.PropertyChanged += InstrumentProperty_Changed;
            }
        }

        /// <summary>
        /// Removes the handler from both sides without checking their state, which also covers any
        /// side skipped at attach time.
        /// </summary>
        private void DetachListeners(IHearingSystem system)
        {
            if (system == null)
                return;

            foreach (var hiSide in new[] { system.HILeft, system.HIRight })
            {
                hiSide.PropertyChanged -= InstrumentProperty_Changed;
            }
        }

        public override void Forget()
        {
        }

        /// <summary>
        /// Melody changes return before logging or any other work. Every other property reaches
        /// both battery infos first. State and BatteryChargerState changes only recompute
        /// ConnectionState and return early, so they never reach the re-raise switch below.
        /// </summary>
        private void InstrumentProperty_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var ins = sender as HearingInstrument;
            if (e.PropertyName == nameof(HearingInstrument.Melody))
                return;
            this.SdkLog($"Received {nameof(InstrumentProperty_Changed)} {e.PropertyName} on {ins.Info.DeviceName} side: {ins.Side}");

            if (HasLeft)
                (LeftBatteryInfo as GnBatteryInfo)?.OnPropertyChanged(ins, e);

            if (HasRight)
                (RightBatteryInfo as GnBatteryInfo)?.OnPropertyChanged(ins, e);

            if (e.PropertyName == nameof(HearingInstrument.State) ||
                e.PropertyName == nameof(IHearingInstrument.BatteryChargerState))
            {
                var state = GetConnectionState();
                this.SdkLog($"State: {state} ChargerState: {ins.BatteryChargerState}");
                if (state.HasValue)
                    ConnectionState = state.Value;
                return;
            }

            // An auto program is reported only when its Id differs from the last one seen. For
            // example: auto 4 is selected and reported, and LastProgramNotified becomes 4. A
            // repeat event for 4 is silent. Manual 1 sets LastProgramNotified to 1. Selecting auto
            // 4 again reports it again.
            if (e.PropertyName == nameof(IHearingInstrument.SelectedProgramIndex) && this.ActiveProgram != null)
            {
                if (this.ActiveProgram.IsAutoProgram && LastProgramNotified != ActiveProgram.Id)
                {
                    this.RaiseAutoProgramSelected(this.ActiveProgram);
                    LastProgramNotified = this.ActiveProgram.Id;
                }
                else
                {
                    LastProgramNotified = this.ActiveProgram.Id;
                }

            }

            // The side is decided by reference equality with HILeft. Any other sender, including a
            // null cast, is treated as the right side.
            var instrument = sender as IHearingInstrument;
            var isLeft = instrument == this.HearingSystem?.HILeft;
            string propertyNameChanged = null;
            switch (e.PropertyName)
            {
                case nameof(IHearingInstrument.MicrophoneVolume):
                    propertyNameChanged = isLeft ? nameof(IsLeftMute) : nameof(IsRightMute);
                    this.RaisePropertyChanged(propertyNameChanged);
                    propertyNameChanged = isLeft ? nameof(LeftVolume) : nameof(RightVolume);
                    this.RaisePropertyChanged(propertyNameChanged); 
                    break;
                case nameof(IHearingInstrument.DeviceVolume):
                    propertyNameChanged = isLeft ? nameof(IsStreamerLeftMute) : nameof(IsStreamerRightMute);
                    this.RaisePropertyChanged(propertyNameChanged);
                    propertyNameChanged = isLeft ? nameof(StreamerLeftVolume) : nameof(StreamerRightVolume);
                    this.RaisePropertyChanged(propertyNameChanged);
                    break;
                case nameof(IHearingInstrument.GainInfo):
                    this.RaisePropertyChanged(nameof(BassMiddleTrebleVolume));
                    break;
                // The event name is compared with the IAdvancedFeatures member name
                // CurrentFeatureValuesChanged. After the feature logging calls, Features is
                // re-raised.
                case nameof(IAdvancedFeatures.CurrentFeatureValuesChanged):
                    LogAdvancedFeatureValue(instrument, FeatureType.NoiseCanceler);
                    LogAdvancedFeatureValue(instrument, FeatureType.Scene);
                    LogAdvancedFeatureValue(instrument, FeatureType.Soundscape);
                    this.RaisePropertyChanged(nameof(IProgram.Features));
                    break;
                // A program change also re-evaluates the streaming source, because the program
                // type decides the source when there is no mix-in.
                case nameof(IHearingInstrument.SelectedProgramIndex):
                    RaiseActiveProgramChangedFromHA();
                    UpdateCurrentStreamingSource();
                    break;
                case nameof(IHearingInstrument.MixInState):
                    UpdateCurrentStreamingSource();
                    break;
                // Matched by literal name rather than nameof. The flag is re-read from the current
                // system, with false when none is set.
                case "IsRFUEnabled":
                    IsRfuEnabled = HearingSystem?.IsRfuEnabled() ?? false;
                    break;
            }
        }

        private void LogAdvancedFeatureValue(IHearingInstrument hi, FeatureType featureType)
        {
           
        }
        #region Streaming Source

        /// <summary>
        /// The setter is a no-op when the value is unchanged, so the event and the streamer
        /// notifications fire only on a real change. The event is raised before the streamer
        /// properties are re-raised.
        /// </summary>
        internal StreamingSource CurrentStreamingSource
        {
            get { return _CurrentStreamingSource; }
            set
            {
                if (value == _CurrentStreamingSource)
                    return;

                _CurrentStreamingSource = value;
                this.OnStreamingSourceChanged?.Invoke(_CurrentStreamingSource);
                RaisePropertyChangedAfterStreamingSourceChange();
            }
        }

        private StreamingSource _CurrentStreamingSource;

        internal event Action<StreamingSource> OnStreamingSourceChanged;

        /// <summary>
        /// Does nothing unless the main instrument supports mix-in and an active program exists. A
        /// mix-in state not handled by the switch leaves the current source unchanged.
        /// </summary>
        private void UpdateCurrentStreamingSource()
        {
            if (!this.MainInstrument.MixInSupported)
                return;

            if (this.ActiveProgram == null)
                return;

            // BTB mix-in means TvStreamer and iPhone mix-in means BluetoothStreamerAuto. No mix-in depends on the program
            // type, and a program that is neither streaming nor phone gives None.
            switch (this.MainInstrument.MixInState)
            {
                case HIMixInState.BTBMixIn:
                    this.CurrentStreamingSource = StreamingSource.TvStreamer;
                    break;
                case HIMixInState.NoMixIn:
                    if (this.ActiveProgram.ProgramType == ProgramType.BluetoothStreamMix)
                        this.CurrentStreamingSource = StreamingSource.BluetoothStreaming;
                    else if (this.ActiveProgram.ProgramType == ProgramType.Phone)
                        this.CurrentStreamingSource = StreamingSource.PhoneStreaming;
                    else
                        this.CurrentStreamingSource = StreamingSource.None;
                    break;
                case HIMixInState.iPhoneMixIn:
                    this.CurrentStreamingSource = StreamingSource.BluetoothStreamerAuto;
                    break;
            }
        }

        /// <summary>
        /// True for the three Bluetooth and phone sources. TvStreamer and None are excluded.
        /// </summary>
        private bool IsOnAdjustableStreaming => this.CurrentStreamingSource == StreamingSource.BluetoothStreamerAuto || this.CurrentStreamingSource == StreamingSource.BluetoothStreaming || this.CurrentStreamingSource == StreamingSource.PhoneStreaming;


        /// <summary>
        /// Re-raises the streamer mute and volume properties only when the new source is
        /// adjustable. Switching to TvStreamer or None raises nothing here.
        /// </summary>
        private void RaisePropertyChangedAfterStreamingSourceChange()
        {
            if (this.IsOnAdjustableStreaming)
            {
                this.RaisePropertyChanged(nameof(IsStreamerLeftMute));
                this.RaisePropertyChanged(nameof(IsStreamerRightMute));
                this.RaisePropertyChanged(nameof(StreamerLeftVolume));
                this.RaisePropertyChanged(nameof(StreamerRightVolume));
            }
        }

        #endregion


    }
}
