/*
 * Keeps the app-side model of one hearing instrument: its connection state and progress, battery,
 * program list, volumes, gain, RSSI samples and simulated demo values, with changes announced
 * through property-changed notifications and a few dedicated events. Internal setters take values
 * in, and many of them also record the value on the selected Program so it can be restored when
 * programs switch. Programs sit in one list whose position equals the ProgramIndex value; the side
 * constructor builds it, or Json.NET restores it and OnDeserialized reconnects it. Assigning a
 * different UUID clears the per-device state through Reset. The platform methods look up a feature
 * through the connection manager and return null or a default when it is missing, and the Set*
 * methods act only for the demo UUIDs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using BLE.HI;
using Common;
using Newtonsoft.Json;
using Nito.AsyncEx;
using static Model.GainInfo;

namespace Model
{
    public class HearingInstrument : NotifyPropertyChangedBase, IHearingInstrument
    {
        /// <summary>
        /// Marks an instrument that has no identity yet; the UUID setter compares against it and
        /// Reset restores it.
        /// </summary>
        private const string DefaultUUID = "";
        private string uuid = DefaultUUID;

        /// <summary>
        /// A fresh or reset instrument starts at level 10, which is above both thresholds (5 and
        /// 2), so IsBatteryLevelLow reads false until a real level arrives.
        /// </summary>
        private const byte DefaultBatteryLevel = 10;
        private const HIBatteryChargerState DefaultBatteryChargerState = HIBatteryChargerState.NotCharging;
        private const HILLBondState DefaultLLBondState = HILLBondState.Unbonded;
        private const HIMixInState DefaultMixInState = HIMixInState.NoMixIn;
        private const bool DefaultIsStreamingAudio = false;
        private const bool DefaultSatisfyActivated = false;
        private const ushort DefaultSatisfyProgress = 32767;
        private const bool DefaultGainInfoEnabled = true;
        private const HearingInstrumentMelody DefaultMelody = HearingInstrumentMelody.Idle;
        private const HearingInstrumentLed DefaultLed = HearingInstrumentLed.Idle;
        private const byte BatteryLevelThreshold = 5;
        private const byte ChargerBatteryLevelThreshold = 2;

        /// <summary>
        /// Set to true only while notifications that follow from another change are raised (State,
        /// MixInState, the default volumes) and back to false right after; Reset also clears it.
        /// </summary>
        internal bool RaisingDependentProperties;
        private bool isBatchUpdating;
        private bool isSeeded;
        private string bimodallyPairedDeviceUUID;
        private string bimodallyPairedDeviceOwnId;
        private HearingInstrumentSide side;
        private HearingInstrumentState state;
        private double connectingProgress;
        private HIBatteryChargerState batteryChargerState;
        private bool ongoingProgramChange;
        private bool satisfyActivated;
        private GainInfo gainInfo;
        private HearingInstrumentMelody melody;
        /// <summary>
        /// Starts as the default info, the same value Reset restores, so getters that read Info or
        /// info work before any device data is stored.
        /// </summary>
        private HearingInstrumentInfo info = HearingInstrumentInfo.Default();
        /// <summary>
        /// The two default volumes come from the saved profile and act as fallbacks; the other two
        /// are the live values, which the getters adjust when muted.
        /// </summary>
        private Volume defaultMicrophoneVolume = Volume.Default();
        private Volume defaultDeviceVolume = Volume.Default();
        private Volume microphoneVolume = Volume.Default();
        private Volume deviceVolume = Volume.Default();
        /// <summary>
        /// Guards only the add and remove accessors of RSSIUpdated.
        /// </summary>
        private readonly object SyncLock = new object();

        /// <summary>
        /// ProgramChangeInitiated and ProgramChangeCompleted come from the OngoingProgramChange
        /// setter, ConnectionProgressChanged from the ConnectingProgress setter, and
        /// BatteryLowMelodyPlayed from OnBatteryLowMelodyPlayed.
        /// </summary>
        public event ProgramChangeInitiated ProgramChangeInitiated;
        public event ProgramChangeCompleted ProgramChangeCompleted;
        public event ConnectionProgressChanged ConnectionProgressChanged;
        public event BatteryLowMelodyPlayed BatteryLowMelodyPlayed;

        /// <summary>
        /// Internal entry point that forwards a property name to RaisePropertyChanged for callers
        /// outside this class.
        /// </summary>
        internal void RaiseDerivedPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Returns "Unknown" until Side has been assigned; the side constructor and the Side setter
        /// both set sideDetermined, so an instance made by the JSON constructor reports a side only
        /// once a saved Side has been loaded.
        /// </summary>
        private string FormatSide()
        {
            if (!sideDetermined)
            {
                return "Unknown";
            }
            return Side.ToString();
        }

        [JsonProperty]
        public string UUID
        {
            get { return uuid; }

            internal set
            {
                // Replacing a known UUID with a different one wipes all per-device state through
                // Reset before the new UUID is stored. The first assignment from the default skips
                // the wipe.
                if (value != uuid)
                {
                    if (uuid != DefaultUUID)
                    {
                        // Reset also writes the default UUID and may raise a State notification,
                        // both before the new UUID is stored and announced on the next lines.
                        Reset();
                    }
                    uuid = value;
                    RaisePropertyChanged(() => UUID);
                }
            }
        }



        [JsonIgnore]
        public bool IsBatchUpdating
        {
            get { return isBatchUpdating; }
            set
            {
                if (value != isBatchUpdating)
                {
                    isBatchUpdating = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// JsonProperty lets Json.NET save and load this internal property even though it is not
        /// public; Reset sets it back to false.
        /// </summary>
        [JsonProperty]
        internal bool IsSeeded
        {
            get { return isSeeded; }
            set { isSeeded = value; }
        }

        /// <summary>
        /// Saved with the instrument; Reset sets this and BimodallyPairedDeviceOwnId back to null.
        /// </summary>
        [JsonProperty]
        internal string BimodallyPairedDeviceUUID
        {
            get { return bimodallyPairedDeviceUUID; }
            set { bimodallyPairedDeviceUUID = value; }
        }

        [JsonProperty]
        internal string BimodallyPairedDeviceOwnId
        {
            get { return bimodallyPairedDeviceOwnId; }
            set { bimodallyPairedDeviceOwnId = value; }
        }


        /// <summary>
        /// Read only by FormatSide, to tell an assigned side from the enum's default value.
        /// </summary>
        private bool sideDetermined;
        [JsonProperty]
        public HearingInstrumentSide Side
        {
            get { return side; }

            // Only the side constructor and Json.NET, through JsonProperty, assign the side; Reset
            // leaves it as it is.
            private set
            {
                // The flag is set on every assignment, including when a saved value is loaded.
                sideDetermined = true;
                side = value;
            }
        }

        [JsonIgnore]
        public HearingInstrumentState State
        {
            get { return state; }
            // An equal assignment returns at once, so neither the RSSI reset nor any notification
            // happens.
            internal set
            {
                if (value != state)
                {
                    // The RSSI average is cleared when a first connection starts or when a
                    // connection is lost, so old samples do not carry over into the new session;
                    // subscribers are told at once.
                    if (((state == HearingInstrumentState.NotUsed) || (state == HearingInstrumentState.Paired)) && (value == HearingInstrumentState.Connecting))
                    {
                        rssiMovingAverage.Reset();
                        OnRSSIUpdated(RSSI);
                    }
                    else if ((state == HearingInstrumentState.Connected) && (value != HearingInstrumentState.Connected))
                    {
                        rssiMovingAverage.Reset();
                        OnRSSIUpdated(RSSI);
                    }

                    if ((state == HearingInstrumentState.NotUsed) || (state == HearingInstrumentState.Paired))
                    {
                        //First connection
                        if (value == HearingInstrumentState.Connecting)
                        {
                            // Progress starts slightly above zero so the first real update, which
                            // cannot go lower, is visible as a start rather than being read as no
                            // progress.
                            connectingProgress = 0.001;
                            fittingChanged = false;
                            ongoingProgramChange = false;

                            // On a first connection only, each program's last known volumes are
                            // cleared through Program.ResetLastKnownVolumes.
                            foreach (Program program in AllPrograms)
                            {
                                program.ResetLastKnownVolumes();
                            }
                        }
                    }

                    // The field is stored before any notification, so handlers reading State,
                    // ConnectingProgress or IsDeviceConnected see the new state;
                    // ConnectingProgress then reports 1.0 for Connected and 0.0 for NotUsed or
                    // Paired.
                    state = value;
                    RaisePropertyChanged(() => State);

                    // The flag is only set while the derived properties are raised, so handlers
                    // can tell a dependent notification apart from a direct change.
                    RaisingDependentProperties = true;
                    RaisePropertyChanged(() => ConnectingProgress);
                    RaisePropertyChanged(() => IsDeviceConnected);
                    RaisingDependentProperties = false;

                }
            }
        }

        /// <summary>
        /// True for every state except NotUsed, including Paired and Connecting.
        /// </summary>
        [JsonIgnore]
        public bool IsInUse
        {
            get { return (State != HearingInstrumentState.NotUsed); }
        }

        [JsonIgnore]
        public double ConnectingProgress
        {
            get
            {
                if (state == HearingInstrumentState.Connecting)
                {
                    return connectingProgress;
                }
                //NotUsed - 0.0,  Paired - 0.0, Connecting - connectingProgress, Connected - 1.0
                return (state == HearingInstrumentState.Connected) ? 1.0 : 0.0;
            }
            // Example: while Connecting with the stored 0.001, a call with 1.5 is clamped to 1.0
            // and stored; a later call with 0.5 is raised back to 1.0. Outside Connecting nothing
            // is stored, and the getter keeps reporting 0.0 or 1.0 from the state.
            internal set
            {
                if (value < 0.0)
                {
                    value = 0.0;
                }
                if (value > 1.0)
                {
                    value = 1.0;
                }
                // Progress never moves backwards. After clamping to 0.0..1.0, a value below the
                // stored progress is raised to it, so 0.4 after 0.6 stays 0.6.
                if (value < connectingProgress)
                {
                    value = connectingProgress;
                }

                // Progress is only stored while Connecting, but ConnectionProgressChanged fires on
                // every call, in any state.
                if (state == HearingInstrumentState.Connecting)
                {
                    connectingProgress = value;
                    RaisePropertyChanged(() => ConnectingProgress);
                }

                ConnectionProgressChanged?.Invoke(this);
            }
        }



        [JsonIgnore]
        public RSSIInfo RSSI
        {
            get
            {
                int average = rssiMovingAverage.Average;
                // An average of exactly 0 means there are no samples, because SetRSSI never stores
                // 0. The demo device then reports the strongest value, -32.
                if (average == 0)
                {
                    RSSIInfo defaultRSSIInfo = RSSIInfo.Default();

                    if (IsInDemoMode() && (State == HearingInstrumentState.Connected))
                    {
                        defaultRSSIInfo.CurrentValuedB = HearingGlobals.RSSIFullSignalInDb;
                        defaultRSSIInfo.MovingAveragedB = HearingGlobals.RSSIFullSignalInDb;
                    }

                    return defaultRSSIInfo;
                }

                // Both the latest sample and the average come from the moving average that SetRSSI
                // feeds.
                return new RSSIInfo(rssiMovingAverage.LatestValue, average);
            }
        }

        [JsonProperty]
        public HearingInstrumentInfo Info
        {
            // Info is copied both when it is read and when it is written, so callers must assign
            // it back to change anything.
            get { return info.Clone(); }
            internal set
            {
                info = value.Clone();
                RaisePropertyChanged(() => Info);
            }
        }

        private byte batteryLevel = DefaultBatteryLevel;

        [JsonIgnore]
        public byte BatteryLevel
        {
            get { return batteryLevel; }
            // Unlike BatteryChargerState, this setter announces the level even when it is
            // unchanged, and it raises no separate notification for IsBatteryLevelLow.
            internal set
            {
                batteryLevel = value;
                RaisePropertyChanged(() => BatteryLevel);
            }
        }


        [JsonIgnore]
        public bool IsBatteryLevelLow
        {
            // Example: level 4 counts as low for a device with another battery size, but not for a
            // BAT45 device, where only 2 or below is low.
            get
            {
                // Rechargeable devices warn at 2 or below, other devices at 5 or below.
                if (BatteryChargingSupported)
                {
                    return BatteryLevel <= ChargerBatteryLevelThreshold;
                }
                return BatteryLevel <= BatteryLevelThreshold;
            }
        }


        [JsonIgnore]
        public bool BatteryChargingSupported
        {
            get
            {
                // Each read goes through Info and so works on a fresh clone; only battery size
                // BAT45 counts as rechargeable.
                return Info.ProductInfo.BatterySize == ProductInformationBatterySize.BAT45;
            }
        }


        [JsonIgnore]
        public HIBatteryChargerState BatteryChargerState
        {
            get { return batteryChargerState; }
            internal set
            {
                // Equal values are ignored, so no notification is raised when the charger state
                // repeats.
                if (batteryChargerState != value)
                {
                    batteryChargerState = value;
                    RaisePropertyChanged(() => BatteryChargerState);
                }
            }
        }


        private HILLBondState bondState = DefaultLLBondState;

        [JsonIgnore]
        public HILLBondState LLBondState
        {
            get { return bondState; }
            internal set
            {
                if (bondState != value)
                {
                    bondState = value;
                    RaisePropertyChanged(() => LLBondState);
                }
            }
        }

        /// <summary>
        /// Saved through JsonProperty even though private; InitialisePrograms is the only place in
        /// this class that builds a new list.
        /// </summary>
        [JsonProperty]
        private List<Program> allPrograms;

        /// <summary>
        /// Hands out the live list itself, not a copy, under a read-only interface.
        /// </summary>
        [JsonIgnore]
        public IReadOnlyList<IProgram> AllPrograms { get { return allPrograms; } }


        [JsonIgnore]
        public IReadOnlyList<IProgram> ManualPrograms
        {
            get
            {
                // Each filtered list below is a new snapshot built on every read, kept in list
                // order, so it does not follow later changes.
                return allPrograms.Where(p => p.IsManualProgram).ToList();
            }
        }

        [JsonIgnore]
        public IReadOnlyList<IProgram> StreamingPrograms
        {
            get
            {
                return allPrograms.Where(p => p.IsStreamingProgram).ToList();
            }
        }

        [JsonIgnore]
        public IReadOnlyList<IProgram> AutoPrograms
        {
            get
            {
                return allPrograms.Where(p => p.IsAutoProgram).ToList();
            }
        }

        [JsonIgnore]
        public IReadOnlyList<IProgram> StdFeaturesPrograms
        {
            get
            {
                // Manual programs come first; on Dooku1, AutoPhone and then the streaming programs
                // are appended. OnDeserialized uses this list to decide which programs get feature
                // descriptors.
                List<IProgram> stdFeaturesPrograms = ManualPrograms.ToList();

                //AutoPhone and Streaming features are only available for Dooku1.
                if (Info.ProductInfo.Platform == ProductInformationPlatform.Dooku1)
                {
                    stdFeaturesPrograms.Add(GetProgramForIndex(ProgramIndex.AutoPhone));
                    stdFeaturesPrograms.AddRange(StreamingPrograms);
                }

                return stdFeaturesPrograms;
            }
        }


        [JsonIgnore]
        public IReadOnlyList<IProgram> FittedPrograms
        {
            get
            {
                return allPrograms.Where(p => p.IsFitted).ToList();
            }
        }


        [JsonIgnore]
        public byte NbOfFittedManualPrograms
        {
            get
            {
                // There are 11 programs at most, so the count fits in a byte.
                return (byte)ManualPrograms.Count(p => p.IsFitted);
            }
        }

        [JsonIgnore]
        public bool HasAutoDAIManualProgram
        {
            get
            {
                // Last throws if no manual program is fitted.
                IProgram program = ManualPrograms.Last(p => p.IsFitted);

                // Only the last fitted manual program in list order decides the result; earlier
                // fitted ones are not checked.
                return program.IsAutoDAIManualProgram;
            }
        }


        [JsonIgnore]
        public IReadOnlyList<IProgram> FittedAutoPrograms
        {
            get
            {
                return AutoPrograms.Where(p => p.IsFitted).ToList();
            }
        }


        [JsonIgnore]
        public IReadOnlyList<IProgram> AvailablePrograms
        {
            get
            {
                return allPrograms.Where(p => p.IsAvailable).ToList();
            }
        }

        /// <summary>
        /// Bit n sets IsFitted on the program at index n; programs past FlagCount keep their old
        /// flag. Availability is left to ApplyAvailablePrograms, except for non-DAI manual programs
        /// on Dooku1 and later.
        /// </summary>
        public void ApplyFittedPrograms(BitVector fittedPrograms)
        {
            // The bit position is used as the ProgramIndex, so FlagCount must be no larger than
            // the 11 programs.
            for (int index = 0; index < fittedPrograms.FlagCount; index++)
            {
                // allPrograms holds Program objects, so the cast back from IProgram always
                // succeeds.
                Program program = GetProgramForIndex((ProgramIndex)index) as Program;
                program.IsFitted = fittedPrograms[index];

                if (program.IsNonDaiManualProgram)
                {
                    ProductInformationPlatform platform = Info.ProductInfo.Platform;
                    // From D1 onwards a non-DAI manual program is available exactly when it is
                    // fitted.
                    if (platform >= ProductInformationPlatform.Dooku1)
                    {
                        //No AMIC or DAM
                        program.IsAvailable = program.IsFitted;
                    }
                }
            }
        }

        public void ApplyAvailablePrograms(BitVector availablePrograms)
        {
            // When P1 is reported unavailable, the new flags are OR-ed with the current ones, so a
            // program that is already available stays available; when P1 is reported available,
            // the flags are applied exactly as given.
            bool atLeastOneAvailabilitySet = !availablePrograms[(int)ProgramIndex.P1];
            // Example: with P1 and P2 available, new flags with P1 clear and P3 set leave P1, P2
            // and P3 available; new flags with only P1 set leave only P1 available among the first
            // FlagCount programs.
            for (int index = 0; index < availablePrograms.FlagCount; index++)
            {
                bool isAvailable = availablePrograms[index];

                Program program = GetProgramForIndex((ProgramIndex)index) as Program;

                if (atLeastOneAvailabilitySet)
                {
                    //if a program with higher index is set to available, it implicitly enable program P1 
                    isAvailable |= program.IsAvailable;
                }
                program.IsAvailable = isAvailable;
            }
        }

        [JsonIgnore]
        public bool OngoingProgramChange
        {

            get { return ongoingProgramChange; }
            internal set
            {
                // The counter tracks nesting: every true adds one and every false subtracts one,
                // so a set of true inside another true raises the count to 2 while the flag itself
                // stays true.
                ongoingProgramCounter += value ? 1 : -1;
                bool ongoingProgramChange = OngoingProgramChange;

                // Start and end are judged against the stored flag, not the counter, so nested
                // true/false pairs still raise ProgramChangeInitiated and ProgramChangeCompleted
                // on each edge they cross.
                bool ongoingProgramChangeStarted = (this.ongoingProgramChange == false) && (value == true);
                bool ongoingProgramChangeEnded = (this.ongoingProgramChange == true) && (value == false);

                this.ongoingProgramChange = value;

                // The events fire after the field is stored, so handlers of ProgramChangeInitiated
                // already read OngoingProgramChange as true, and handlers of
                // ProgramChangeCompleted read it as false.
                if (ongoingProgramChangeStarted && ProgramChangeInitiated != null)
                    ProgramChangeInitiated();

                if (ongoingProgramChangeEnded && ProgramChangeCompleted != null)
                    ProgramChangeCompleted();


                // With two nested changes the counter reaches 2 and the notification is skipped,
                // so listeners only see the outermost change.
                if (ongoingProgramCounter <= 1)
                {
                    //Ignore nested changes to not trigger the VolumeControlViewModel.CurrentShowingView
                    RaisePropertyChanged(() => OngoingProgramChange);
                }
            }
        }

        /// <summary>
        /// Only the OngoingProgramChange setter changes this counter.
        /// </summary>
        private int ongoingProgramCounter = 0;

        private ProgramIndex selectedProgramIndex;

        [JsonProperty]
        public ProgramIndex SelectedProgramIndex
        {
            get { return selectedProgramIndex; }
            set
            {
                // Programs that are not available are ignored without any error.
                if (GetProgramForIndex(value).IsAvailable)
                {
                    // Switching to BTB, or to a streamer in demo mode, marks the device as
                    // connected. The flag is only ever set here, never cleared.
                    isDeviceConnected |= (selectedProgramIndex != value) && (value == ProgramIndex.BTB);
                    isDeviceConnected |= (selectedProgramIndex != value) && ((value == ProgramIndex.StreamerA) || (value == ProgramIndex.StreamerB) || (value == ProgramIndex.StreamerC)) && IsInDemoMode();

                    // In demo mode there is no device to report volumes back, so the program's
                    // last known microphone, device volume and gain are restored here, with the
                    // defaults used when a volume is undefined.
                    if (IsInDemoMode())
                    {
                        // Wrapping the restore in true and false raises ProgramChangeInitiated and
                        // ProgramChangeCompleted around the switch, even when the index does not
                        // change.
                        OngoingProgramChange = true;

                        if (selectedProgramIndex != value)
                        {
                            selectedProgramIndex = value;
                            RaisePropertyChanged(() => SelectedProgramIndex);
                        }

                        // GetSelectedProgram already uses the new index here, so the values
                        // restored belong to the target program.
                        Program selectedProgram = GetSelectedProgram() as Program;
                        // The fields are written directly, so no MicrophoneVolume, DeviceVolume or
                        // GainInfo notification comes from this switch, and the program's last
                        // known values are not rewritten.
                        microphoneVolume = selectedProgram.LastKnownMicrophoneVolume;
                        if (microphoneVolume.IsUndefined())
                        {
                            microphoneVolume = defaultMicrophoneVolume;
                        }
                        deviceVolume = selectedProgram.LastKnownDeviceVolume;
                        if (deviceVolume.IsUndefined())
                        {
                            deviceVolume = defaultDeviceVolume;
                        }

                        var lastKnownGainInfo = selectedProgram.LastKnownGainInfo;
                        // A null gain makes the GainInfo getter fall back to the default for the
                        // current info.
                        gainInfo = lastKnownGainInfo?.Clone();

                        OngoingProgramChange = false;
                    }
                    else
                    {
                        // Outside demo mode only the index changes; the live volumes and gain are
                        // left as they are.
                        if (selectedProgramIndex != value)
                        {
                            selectedProgramIndex = value;
                            RaisePropertyChanged(() => SelectedProgramIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used only by Reset.
        /// </summary>
        private const ProgramIndex DefaultSelectedProgramIndex = ProgramIndex.P1;



        private uint availableProgramsVersion = DefaultAvailableProgramsVersion;

        [JsonProperty]
        public uint AvailableProgramsVersion
        {
            get { return availableProgramsVersion; }
            // Announced on every assignment, changed or not.
            internal set
            {
                availableProgramsVersion = value;
                RaisePropertyChanged(() => AvailableProgramsVersion);
            }
        }

        private const uint DefaultAvailableProgramsVersion = 0;




        /// <summary>
        /// Not saved, and Reset does not change it.
        /// </summary>
        private bool fittingChanged = false;

        [JsonIgnore]
        internal bool FittingChanged
        {
            get { return fittingChanged; }
            set { fittingChanged = value; }
        }

        private ulong lastFittedId = DefaultLastFittedId;

        [JsonProperty]
        public ulong LastFittedId
        {
            get { return lastFittedId; }
            set
            {
                // The value is stored and announced even when the same ID arrives again. A call
                // while Connected leaves FittingChanged as it was, because the OR never clears it.
                lastFittedId = value;
                // A fitting ID that arrives while connecting marks the fitting as changed; the
                // flag is cleared when the next connection starts.
                FittingChanged |= (State == HearingInstrumentState.Connecting);
                RaisePropertyChanged(() => LastFittedId);
            }
        }

        private const ulong DefaultLastFittedId = 0;


        /// <summary>
        /// Not saved; SetDeviceVolume mirrors a volume to the other side only when this is set.
        /// </summary>
        [JsonIgnore]
        internal HearingSystem OwnerHS { get; set; }

        [JsonProperty]
        public Volume DefaultMicrophoneVolume
        {
            get { return defaultMicrophoneVolume; }
            internal set
            {
                //Update the unmuted attenuation from the default profile unless it has been modified from its default.
                if (defaultMicrophoneVolume == Volume.Default() && value != Volume.Default() && !value.Muted)
                {
                    foreach (Program program in AllPrograms)
                    {
                        if (program.LastKnownUnmutedMicrophoneAttenuation == Volume.Default().CurrentVolume)
                        {
                            program.LastKnownUnmutedMicrophoneAttenuation = value.CurrentVolume;
                        }
                    }
                }

                defaultMicrophoneVolume = value;
                RaisePropertyChanged(() => DefaultMicrophoneVolume);

                RaisingDependentProperties = true;
                RaisePropertyChanged(() => MicrophoneVolume);
                RaisingDependentProperties = false;
            }
        }



        [JsonProperty]
        public Volume DefaultDeviceVolume
        {
            get { return defaultDeviceVolume; }
            internal set
            {
                //Update the unmuted attenuation from the default profile unless it has been modified from its default.
                if (defaultDeviceVolume == Volume.Default() && value != Volume.Default() && !value.Muted)
                {
                    foreach (Program program in AllPrograms)
                    {
                        if (program.LastKnownUnmutedDeviceAttenuation == Volume.Default().CurrentVolume)
                        {
                            program.LastKnownUnmutedDeviceAttenuation = value.CurrentVolume;
                        }
                    }
                }

                defaultDeviceVolume = value;
                RaisePropertyChanged(() => DefaultDeviceVolume);

                RaisingDependentProperties = true;
                RaisePropertyChanged(() => DeviceVolume);
                RaisingDependentProperties = false;
            }
        }


        [JsonIgnore]
        public Volume MicrophoneVolume
        {
            get
            {
                Volume volume = microphoneVolume;

                //If the volume is muted use the last known unmuted attenuation instead to avoid showing -20 dB attenuation in the UI (which is hidden by the mute anyway).
                if (microphoneVolume.Muted)
                {
                    Program selectedProgram = GetSelectedProgram() as Program;
                    volume.CurrentVolume = selectedProgram.LastKnownUnmutedMicrophoneAttenuation;
                }

                return volume;
            }
            set
            {
                // The value is recorded on the selected program before it is stored, so demo-mode
                // program switches in SelectedProgramIndex can restore it later.
                Program selectedProgram = GetSelectedProgram() as Program;
                selectedProgram.LastKnownMicrophoneVolume = value;

                //Update the unmuted attenuation unless the program volume is muted
                if (!value.Muted)
                {
                    selectedProgram.LastKnownUnmutedMicrophoneAttenuation = value.CurrentVolume;
                }

                microphoneVolume = value;
                RaisePropertyChanged(() => MicrophoneVolume);
            }
        }

        /// <summary>
        /// Works like the MicrophoneVolume setter but for a chosen program, with
        /// ProgramIndex.NotUsed standing for the selected one. The live microphoneVolume is
        /// overwritten even when a program other than the selected one is named.
        /// </summary>
        internal void SetMicrophoneVolumeForProgram(ProgramIndex programIndex, Volume volume)
        {
            if (programIndex == ProgramIndex.NotUsed)
            {
                programIndex = SelectedProgramIndex;
            }

            Program program = GetProgramForIndex(programIndex) as Program;
            program.LastKnownMicrophoneVolume = volume;

            //Update the unmuted attenuation unless the program volume is muted
            if (!volume.Muted)
            {
                program.LastKnownUnmutedMicrophoneAttenuation = volume.CurrentVolume;
            }

            microphoneVolume = volume;
            RaisePropertyChanged(() => MicrophoneVolume);
        }




        [JsonIgnore]
        public Volume DeviceVolume
        {
            get
            {
                Volume volume = deviceVolume;

                //If the volume is muted use the last known unmuted attenuation instead to avoid showing -20 dB attenuation in the UI (which is hidden by the mute anyway).
                if (deviceVolume.Muted)
                {
                    Program selectedProgram = GetSelectedProgram() as Program;
                    volume.CurrentVolume = selectedProgram.LastKnownUnmutedDeviceAttenuation;
                }

                return volume;
            }
            set
            {
                SetDeviceVolume(value);
            }
        }

        /// <summary>
        /// Shared by the DeviceVolume setter and the other-side mirror; only the mirror passes
        /// true.
        /// </summary>
        private void SetDeviceVolume(Volume value, bool fromOtherSide = false)
        {
            Program selectedProgram = GetSelectedProgram() as Program;
            selectedProgram.LastKnownDeviceVolume = value;

            //Update the unmuted attenuation unless the program volume is muted
            if (!value.Muted)
            {
                selectedProgram.LastKnownUnmutedDeviceAttenuation = value.CurrentVolume;
            }

            deviceVolume = value;
            // fromOtherSide stops the mirror from bouncing back: the other side applies the volume
            // without calling HandleTSGDeviceVolume again.
            if (OwnerHS != null && !fromOtherSide)
            {
                HandleTSGDeviceVolume(selectedProgram, deviceVolume);
            }
            RaisePropertyChanged(() => DeviceVolume);
        }

        private void HandleTSGDeviceVolume(IProgram selectedProgram, Volume deviceVolume)
        {
            // The volume is copied only on D1, when this program has TSG and the connected other
            // side runs the same program without TSG.
            if (selectedProgram.TSGEnabled && info.IsD1)
            {
                HearingInstrument otherSide = OtherSide;
                if (otherSide != null && otherSide.State == HearingInstrumentState.Connected)
                {
                    IProgram otherSideSelectedProgram = otherSide.GetSelectedProgram();
                    if (selectedProgram.Index == otherSideSelectedProgram.Index && !otherSideSelectedProgram.TSGEnabled)
                    {
                        // The other side stores the volume on its own selected program and raises
                        // its own DeviceVolume notification.
                        otherSide.SetDeviceVolume(deviceVolume, true);
                    }
                }
            }
        }

        private HearingInstrument OtherSide
        {
            get
            {
                // This relies on OwnerHS being set; only the caller in SetDeviceVolume checks
                // that.
                return (((Side == HearingInstrumentSide.Left) ? OwnerHS.HIRight : OwnerHS.HILeft) as HearingInstrument);
            }
        }

        /// <summary>
        /// Takes the index as given, including NotUsed, which addresses the NotUsed entry in the
        /// list; it never mirrors the volume to the other side.
        /// </summary>
        internal void SetDeviceVolumeForProgram(ProgramIndex programIndex, Volume volume)
        {
            Program program = GetProgramForIndex(programIndex) as Program;
            program.LastKnownDeviceVolume = volume;

            //Update the unmuted attenuation unless the program volume is muted
            if (!volume.Muted)
            {
                program.LastKnownUnmutedDeviceAttenuation = volume.CurrentVolume;
            }

            deviceVolume = volume;
            RaisePropertyChanged(() => DeviceVolume);
        }


        [JsonIgnore]
        public bool HasDevice
        {
            get
            {
                // Depends only on the selected program.
                return GetSelectedProgram().HasDevice;
            }
        }


        /// <summary>
        /// Read by IsDeviceConnected only for streamer programs; set by SelectedProgramIndex and
        /// the internal setter, and cleared by Reset.
        /// </summary>
        private bool isDeviceConnected;

        [JsonIgnore]
        public bool IsDeviceConnected
        {
            // Example: Connected with no mix-in and a telecoil program gives true; Connected with
            // any mix-in other than iPhone gives false whatever the program.
            get
            {
                if (State != HearingInstrumentState.Connected)
                {
                    return false;
                }
                else if ((MixInState == HIMixInState.iPhoneMixIn) && GetSelectedProgram().Category == ProgramCategory.DeviceStreamer)
                {
                    return true;
                }
                else if (MixInState != HIMixInState.NoMixIn)
                {
                    return false;
                }
                else
                {
                    switch (GetSelectedProgram().Category)
                    {
                        case ProgramCategory.NoDevice:
                            {
                                // The NoDevice case and the default case give the same result:
                                // true only for a D1 device whose selected program has TSG.
                                return (Info.IsD1 && ((GetSelectedProgram() as Program).TSGEnabled));
                            }
                        case ProgramCategory.DeviceTelecoil:
                        case ProgramCategory.DeviceAudioInput:
                            {
                                //No device data request for NoDevice, TCoil or AuxIn
                                return true;
                            }
                        case ProgramCategory.DeviceStreamer:
                            {
                                return isDeviceConnected;
                            }
                        default:
                            {
                                return (Info.IsD1 && ((GetSelectedProgram() as Program).TSGEnabled));
                            }
                    }

                }
            }
            internal set
            {
                // The flag is announced as IsDeviceConnected even when the getter ignores it, for
                // example when not Connected.
                isDeviceConnected = value;
                RaisePropertyChanged(() => IsDeviceConnected);
            }
        }


        [JsonIgnore]
        public bool MixInSupported
        {
            get
            {
                return Info.IsD1;
            }
        }


        private HIMixInState mixInState = DefaultMixInState;

        [JsonIgnore]
        public HIMixInState MixInState
        {
            get { return mixInState; }
            set
            {
                if (mixInState != value)
                {
                    // IsDeviceConnected and IsStreamingAudio read MixInState in their getters, so
                    // they are announced as dependents once the new state is stored.
                    mixInState = value;
                    RaisePropertyChanged(() => MixInState);

                    RaisingDependentProperties = true;
                    RaisePropertyChanged(() => HasDevice);
                    RaisePropertyChanged(() => IsDeviceConnected);
                    RaisePropertyChanged(() => IsStreamingAudio);
                    RaisingDependentProperties = false;

                }
            }
        }



        private bool isStreamingAudio = DefaultIsStreamingAudio;

        [JsonIgnore]
        public bool IsStreamingAudio
        {
            get
            {
                // On D1 hardware outside demo mode, the value reported by the device is used;
                // otherwise streaming is worked out from the selected program and the mix-in.
                if (!IsInDemoMode() && (Info.IsD1))
                {
                    return isStreamingAudio;
                }

                Program selectedProgram = GetSelectedProgram() as Program;
                
                // Example: a manual program with no mix-in gives false, and AutoPhone counts as
                // not streaming; any other auto program, any streaming program or any mix-in gives
                // true.
                if ((!selectedProgram.IsStreamingProgram) 
                    && (!selectedProgram.IsAutoProgram || (selectedProgram.Index == ProgramIndex.AutoPhone))
                    && (MixInState == HIMixInState.NoMixIn))
                {
                    return false;
                }
                return true;
            }
            set
            {
                // The stored value only matters to the getter on D1 hardware outside demo mode.
                if (isStreamingAudio != value)
                {
                    isStreamingAudio = value;
                    RaisePropertyChanged(() => IsStreamingAudio);
                }
            }
        }


        private bool isRemoteControlPaired;

        [JsonProperty]
        public bool IsRemoteControlPaired
        {
            get { return isRemoteControlPaired; }
            internal set
            {
                isRemoteControlPaired = value;
                RaisePropertyChanged(() => IsRemoteControlPaired);
            }
        }


        private bool isBTBPaired;

        [JsonProperty]
        public bool IsBTBPaired
        {
            get { return isBTBPaired; }
            internal set
            {
                isBTBPaired = value;
                RaisePropertyChanged(() => IsBTBPaired);
            }
        }


        [JsonProperty]
        public bool SatisfyActivated
        {
            get { return satisfyActivated; }

            internal set
            {
                // Both Satisfy setters also announce OngoingSatisfy, which is derived from them.
                satisfyActivated = value;
                RaisePropertyChanged(() => SatisfyActivated);
                RaisePropertyChanged(() => OngoingSatisfy);
            }
        }

        internal bool OngoingGainInfoAlignment = false;

        private bool suppressGainInfoMelody = false;

        private ushort satisfyProgress = DefaultSatisfyProgress;

        [JsonProperty]
        public ushort SatisfyProgress
        {
            get { return satisfyProgress; }

            internal set
            {
                satisfyProgress = value;
                RaisePropertyChanged(() => SatisfyProgress);
                RaisePropertyChanged(() => OngoingSatisfy);
            }
        }

        [JsonIgnore]
        public bool OngoingSatisfy
        {
            // Satisfy counts as running only while progress is below 32767 (Int16.MaxValue); the
            // default progress of 32767 therefore means idle, and any larger value is rejected by
            // SanityCheck.
            get { return SatisfyActivated && (SatisfyProgress < Int16.MaxValue); }
        }


        private bool gainInfoEnabled = DefaultGainInfoEnabled;

        /// <summary>
        /// Saved with the instrument; Reset restores the default of true.
        /// </summary>
        [JsonProperty]
        public bool GainInfoEnabled
        {
            get { return gainInfoEnabled; }
            internal set
            {
                gainInfoEnabled = value;
                RaisePropertyChanged(() => GainInfoEnabled);
            }
        }

        /// <summary>
        /// Built from the current info on each call; IsSelectedProgramAtFittedValues and
        /// ResetSelectedProgramToFittedValues use it as the fitted reference.
        /// </summary>
        private GainInfo GainInfoDefault()
        {
            return GainInfo.Default(info);
        }



        [JsonIgnore]
        public GainInfo GainInfo
        {
            // Returns a fresh copy on each read, so edits to it take effect only when assigned
            // back.
            get
            {
                if (gainInfo == null)
                {
                    return GainInfoDefault();
                }

                return gainInfo.Clone();
            }
            set
            {
                // Workaround: a low and a high crossover selector both at 1000Hz are reset to 1000Hz and 3000Hz
                if (((value.CrossoverFrequencySelectorsSupported)
                     && (value.CrossoverFrequencyLowSelector == CrossoverFrequencySelectorType.Freq1000Hz)
                     && (value.CrossoverFrequencyHighSelector == CrossoverFrequencySelectorType.Freq1000Hz)))
                {
                    value.CrossoverFrequencyLowSelector = CrossoverFrequencySelectorType.Freq1000Hz;
                    value.CrossoverFrequencyHighSelector = CrossoverFrequencySelectorType.Freq3000Hz;
                }

                // While Satisfy runs, gain changes are dropped except when the platform family
                // switches between P4/P5 and P6/D1; in that case the value is stored but not saved
                // to the program.
                if (!OngoingSatisfy)
                {
                    Program selectedProgram = GetSelectedProgram() as Program;
                    // The program keeps its own copy, separate from the one stored in gainInfo.
                    selectedProgram.LastKnownGainInfo = value.Clone();

                    // Comparing against the GainInfo getter means the first value set is compared
                    // against the default for the current info. A melody plays only on a real
                    // change, and never while SetGainInfo has turned melodies off.
                    bool changed = (value != GainInfo) && !suppressGainInfoMelody;

                    gainInfo = value.Clone();

                    if (changed)
                    {
                        // Setting Melody raises its own notification; VolumeChange does not raise
                        // BatteryLowMelodyPlayed.
                        Melody = HearingInstrumentMelody.VolumeChange;
                    }
                }
                else if ((this.GainInfo.IsP4P5 && (value.IsP6 || value.IsD1)) || ((this.GainInfo.IsP6 || this.GainInfo.IsD1) && value.IsP4P5))
                {
                    //One special case. Dummy "GainInfoD1" set from ViewModel when program change is done. Set old "GainInfoD1" just to made P6 work.
                    gainInfo = value.Clone();
                }

                // The notification fires in every branch, even when an ongoing Satisfy dropped the
                // value.
                RaisePropertyChanged(() => GainInfo);
            }
        }

        /// <summary>
        /// Example: SetGainInfo(x, false) stores x exactly as the setter does but never sets
        /// Melody.
        /// </summary>
        public void SetGainInfo(GainInfo gainInfoParam, bool playMelody = true)
        {
            // The suppression flag only lives for the duration of the setter call and is cleared
            // again afterwards.
            suppressGainInfoMelody = !playMelody;
            this.GainInfo = gainInfoParam;
            suppressGainInfoMelody = false;
        }


        /// <summary>
        /// Fed only through SetRSSI and cleared by the State setter, the RSSIUpdated accessors and
        /// Reset.
        /// </summary>
        private MovingAverage rssiMovingAverage = new MovingAverage(HearingGlobals.RSSISizeOfMovingAverage);

        [JsonIgnore]
        public HearingInstrumentMelody Melody
        {
            get { return melody; }
            set
            {
                // Every assignment is stored and announced, even a repeat, so setting VolumeChange
                // twice announces twice.
                melody = value;

                // Setting the low-battery melody also raises BatteryLowMelodyPlayed.
                if (melody == HearingInstrumentMelody.LowBatteryWarning)
                {
                    OnBatteryLowMelodyPlayed();
                }

                RaisePropertyChanged(() => Melody);
            }
        }

        /// <summary>
        /// Public, so it can also raise BatteryLowMelodyPlayed without changing Melody.
        /// </summary>
        public void OnBatteryLowMelodyPlayed()
        {
            BatteryLowMelodyPlayed?.Invoke();
        }


        private HearingInstrumentLed led = DefaultLed;

        [JsonIgnore]
        public HearingInstrumentLed Led
        {
            get { return led; }
            // Like Melody, each assignment is announced even when unchanged.
            set
            {
                led = value;
                RaisePropertyChanged(() => Led);
            }
        }

        private bool isRFTEnabled = false;

        [JsonProperty]
        public bool IsRFTEnabled
        {
            get { return isRFTEnabled; }
            internal set
            {
                isRFTEnabled = value;
                RaisePropertyChanged(() => IsRFTEnabled);
            }
        }

        private bool isRFUEnabled = false;

        [JsonProperty]
        public bool IsRFUEnabled
        {
            get { return isRFUEnabled; }
            internal set
            {
                isRFUEnabled = value;
                RaisePropertyChanged(() => IsRFUEnabled);
            }
        }


        /// <summary>
        /// Set and cleared by GetDeviceHistoryRecordAsync.
        /// </summary>
        private bool gettingDeviceHistoryRecord = false;

        [JsonIgnore]
        public bool GettingDeviceHistoryRecord
        {
            get { return gettingDeviceHistoryRecord; }
            internal set
            {
                gettingDeviceHistoryRecord = value;
                RaisePropertyChanged(() => GettingDeviceHistoryRecord);
            }
        }

        /// <summary>
        /// Set and cleared by ApplyRemoteFineTuningPackageAsync, which refuses a second call while
        /// it is true.
        /// </summary>
        private bool applyingRemoteFineTuningPackage = false;

        [JsonIgnore]
        public bool ApplyingRemoteFineTuningPackage
        {
            get { return applyingRemoteFineTuningPackage; }
            internal set
            {
                applyingRemoteFineTuningPackage = value;
                RaisePropertyChanged(() => ApplyingRemoteFineTuningPackage);
            }
        }


        /// <summary>
        /// Set to Place.Default() by the side constructor and by Reset; with the JSON constructor
        /// it holds whatever was saved.
        /// </summary>
        private Place lastKnownLocation;

        [JsonProperty]
        public Place LastKnownLocation
        {
            get { return lastKnownLocation; }
            set
            {
                lastKnownLocation = value;
                RaisePropertyChanged(() => LastKnownLocation);
            }
        }

        private void InitialisePrograms()
        {
            // The order must follow ProgramIndex values, because GetProgramForIndex uses the enum
            // value as the list position.
            allPrograms = new List<Program>
            {
                new Program(Side, ProgramIndex.P1, "", 0, ProgramCategory.NoDevice, ProgramInputMode.NoInputMode),
                new Program(Side, ProgramIndex.P2, "", 0, ProgramCategory.NoDevice, ProgramInputMode.NoInputMode),
                new Program(Side, ProgramIndex.P3, "", 0, ProgramCategory.NoDevice, ProgramInputMode.NoInputMode),
                new Program(Side, ProgramIndex.P4, "", 0, ProgramCategory.NoDevice, ProgramInputMode.NoInputMode),
                new Program(Side, ProgramIndex.NotUsed, "", 0, ProgramCategory.NoDevice, ProgramInputMode.NoInputMode),
                new Program(Side, ProgramIndex.AutoPhone, "", 0, ProgramCategory.NoDevice, ProgramInputMode.NoInputMode),
                new Program(Side, ProgramIndex.StreamerA, "", 0, ProgramCategory.NoDevice, ProgramInputMode.NoInputMode),
                new Program(Side, ProgramIndex.StreamerB, "", 0, ProgramCategory.NoDevice, ProgramInputMode.NoInputMode),
                new Program(Side, ProgramIndex.StreamerC, "", 0, ProgramCategory.NoDevice, ProgramInputMode.NoInputMode),
                new Program(Side, ProgramIndex.IPhone, "", 0, ProgramCategory.NoDevice, ProgramInputMode.NoInputMode),
                new Program(Side, ProgramIndex.BTB, "", 0, ProgramCategory.NoDevice, ProgramInputMode.NoInputMode)
            };

            // Each program gets a back-reference to this instrument; OnDeserialized repeats this
            // for a loaded list.
            foreach (Program program in allPrograms)
            {
                program.OwnerHI = this;
            }
        }

        private void SetProgramPropertyChangedListeners()
        {
            // Routes each program's changes to ProgramPropertyChanged, which re-announces the
            // fitted and available lists.
            foreach (Program program in allPrograms)
            {
                program.PropertyChanged += ProgramPropertyChanged;
            }
        }


        public HearingInstrument(HearingInstrumentSide side)
        {
            sideDetermined = true;
            // Side must be assigned before InitialisePrograms, because every Program is built with
            // it.
            Side = side;
            lastKnownLocation = Place.Default();

            InitialisePrograms();
            SetProgramPropertyChangedListeners();
        }

        /// <summary>
        /// Used by Json.NET; the field initializers still run, so info, the volumes and the RSSI
        /// average start at their defaults until saved values overwrite them.
        /// </summary>
        [JsonConstructor]
        public HearingInstrument()
        {
        }

        
        [OnDeserialized]
        void OnDeserialized(StreamingContext streamingContext)
        {
            // The JSON constructor builds no programs, so owner links, feature descriptors and
            // listeners are put back here after loading.
            foreach (Program program in allPrograms)
            {
                program.OwnerHI = this;
            }

            // Runs after all JSON members are set, so StdFeaturesPrograms already sees the loaded
            // Info and its platform.
            foreach (Program program in StdFeaturesPrograms)
            {
                program.InitialiseFeatureDescriptors();
            }

            SetProgramPropertyChangedListeners();
        }


        /// <summary>
        /// An async-compatible lock from Nito.AsyncEx, exposed for callers that need to keep async
        /// work on this instrument in order.
        /// </summary>
        [JsonIgnore]
        public AsyncLock LockObject { get; } = new AsyncLock();

        /// <summary>
        /// Returns false at the first check that fails, and true only when all of them pass.
        /// </summary>
        public bool SanityCheck()
        {
            if (string.IsNullOrEmpty(uuid))
            {
                return false;
            }

            if (!info.SanityCheck())
            {
                return false;
            }

            // The list must hold one entry per ProgramIndex, 11 in all, because programs are
            // looked up by list position through a cast of the index.
            if ((allPrograms == null) || (allPrograms.Count != HearingGlobals.NbOfHearingInstrumentPrograms))
            {
                return false;
            }

            foreach (Program program in allPrograms)
            {
                if (!program.SanityCheck())
                {
                    return false;
                }
            }

            // At least one program must be fitted and at least one available.
            if ((FittedPrograms.Count == 0) || (AvailablePrograms.Count == 0))
            {
                return false;
            }

            // A saved default volume of zero or muted is treated as bad data.
            if ((defaultMicrophoneVolume.CurrentVolume == 0) || defaultMicrophoneVolume.Muted || (defaultDeviceVolume.CurrentVolume == 0) || defaultDeviceVolume.Muted)
            {
                return false;
            }

            if (satisfyProgress > 32767)
            {
                return false;
            }

            return true;
        }

        internal bool IsInDemoMode()
        {
            // Only these two fixed UUIDs enable the simulated device; the Set* methods below do
            // nothing for any other device.
            return ((UUID == "12345678-1234-1234-1234-000000000000") || (UUID == "12345678-1234-1234-1234-111111111111"));
        }

        private void ProgramPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The property names come from lambdas through PropertyUtility rather than from
            // written strings.
            var program = sender as IProgram;

            // Only BTB changes refresh the lists. Other programs do not raise these notifications
            // here.
            if (e.PropertyName == PropertyUtility.GetPropertyName(() => program.IsFitted))
            {
                //Workaround To make Binding for hilFittingForMenu work properly
                if (program.Index == ProgramIndex.BTB)
                {
                    RaisePropertyChanged(() => FittedPrograms);
                    RaisePropertyChanged(() => FittedAutoPrograms);
                }
            }
            else if (e.PropertyName == PropertyUtility.GetPropertyName(() => program.IsAvailable))
            {
                if (program.Index == ProgramIndex.BTB)
                {
                    RaisePropertyChanged(() => AvailablePrograms);
                }
            }
        }

        /// <summary>
        /// Puts the instrument back to its unused defaults but keeps Side, the program objects and
        /// their listeners; each program is reset in place.
        /// </summary>
        internal void Reset()
        {
            uuid = DefaultUUID;
            isSeeded = false;
            bimodallyPairedDeviceUUID = null;
            bimodallyPairedDeviceOwnId = null;

            // Fields are reset directly with no notifications, apart from State, which is raised
            // only if it actually changed.
            bool raiseStateChanged = (state != HearingInstrumentState.NotUsed);

            state = HearingInstrumentState.NotUsed;
            info = HearingInstrumentInfo.Default();
            batteryLevel = DefaultBatteryLevel;
            batteryChargerState = DefaultBatteryChargerState;
            bondState = DefaultLLBondState;
            availableProgramsVersion = DefaultAvailableProgramsVersion;
            lastFittedId = DefaultLastFittedId;
            selectedProgramIndex = DefaultSelectedProgramIndex;
            defaultMicrophoneVolume = Volume.Default();
            defaultDeviceVolume = Volume.Default();
            microphoneVolume = Volume.Default();
            deviceVolume = Volume.Default();
            isDeviceConnected = false;
            mixInState = DefaultMixInState;
            isStreamingAudio = DefaultIsStreamingAudio;
            isRemoteControlPaired = false;
            isBTBPaired = false;
            satisfyActivated = DefaultSatisfyActivated;
            satisfyProgress = DefaultSatisfyProgress;
            gainInfoEnabled = DefaultGainInfoEnabled;
            gainInfo = null;
            melody = DefaultMelody;
            led = DefaultLed;
            isRFTEnabled = false;
            isRFUEnabled = false;
            lastKnownLocation = Place.Default();
            rssiMovingAverage.Reset();

            // The program-change flag is cleared directly, so ProgramChangeCompleted is not raised
            // even if a change was in progress.
            ongoingProgramChange = false;
            suppressGainInfoMelody = false;
            OngoingGainInfoAlignment = false;
            RaisingDependentProperties = false;

            gettingDeviceHistoryRecord = false;
            applyingRemoteFineTuningPackage = false;

            foreach (Program program in allPrograms)
            {
                program.Reset();
            }

            // State is announced last, after all fields and programs are back at their defaults.
            if (raiseStateChanged)
            {
                RaisePropertyChanged(() => State);
            }
        }

        /// <summary>
        /// A direct list lookup by enum value; a value outside the list range throws
        /// ArgumentOutOfRangeException from the List indexer.
        /// </summary>
        public IProgram GetProgramForIndex(ProgramIndex programIndex)
        {
            return allPrograms[(int)programIndex];
        }

        public IProgram GetSelectedProgram()
        {
            // The SelectedProgramIndex setter only moves to available programs, so this returns
            // the last available program chosen.
            return allPrograms[(int)SelectedProgramIndex];
        }

        public bool IsSelectedProgramAtFittedValues()
        {
            // When gainInfo is null, both sides of this comparison come from GainInfoDefault.
            if (GainInfo != GainInfoDefault())
            {
                return false;
            }

            if ((GetSelectedProgram() as Program).AnyChangedFeatures())
            {
                return false;
            }

            return true;
        }

        public void ResetSelectedProgramToFittedValues(bool playMelody = true)
        {
            // Does nothing unless Connected. The gain goes back through SetGainInfo with
            // playMelody false, so that step plays no melody; one VolumeChange melody follows if
            // anything changed and playMelody is true.
            if (State == HearingInstrumentState.Connected)
            {
                bool changed = false;

                GainInfo fittedGainInfo = GainInfoDefault();
                if (GainInfo != fittedGainInfo)
                {
                    SetGainInfo(fittedGainInfo, false);
                    changed = true;
                }

                Program selectedProgram = GetSelectedProgram() as Program;
                if (selectedProgram.AnyChangedSoundEnhancerFeatures())
                {
                    selectedProgram.ResetSoundEnhancerFeatures(false);
                    changed = true;
                }
                if (selectedProgram.AnyChangedTinnitusManagerFeatures())
                {
                    selectedProgram.ResetTinnitusManagerFeatures(false);
                    changed = true;
                }

                if (changed && playMelody)
                {
                    Melody = HearingInstrumentMelody.VolumeChange;
                }
            }
        }

        public uint[] GetNativeEnvironmentIdsArray()
        {
            // Slots 0 to 3 hold P1 to P4, then AutoPhone, StreamerA and BTB.
            uint[] nativeEnvironmentIds = new UInt32[7];

            for (int index = 0; index < 4; index++)
            {
                // Relies on P1 to P4 being the first four entries of the list.
                nativeEnvironmentIds[index] = allPrograms[index].NativeEnvironmentId;
            }

            nativeEnvironmentIds[4] = GetProgramForIndex(ProgramIndex.AutoPhone).NativeEnvironmentId;
            nativeEnvironmentIds[5] = GetProgramForIndex(ProgramIndex.StreamerA).NativeEnvironmentId;
            nativeEnvironmentIds[6] = GetProgramForIndex(ProgramIndex.BTB).NativeEnvironmentId;
            return nativeEnvironmentIds;
        }

        public byte[] GetAllStdFeaturesArray()
        {
            // The first program's feature count sets the block size used for every program.
            byte nbOfStdFeatures = (AllPrograms[0] as Program).StandardFeatures.NbOfStandardFeatures;

            int nbOfProgram;
            // With 9 features per program there are 9 program slots, otherwise 4; each program
            // fills its own block of the array. For example, 4 features give a 16-byte array, with
            // P2 at offset 4.
            if (nbOfStdFeatures == 9)
            {
                nbOfProgram = 9;
            }
            else
            {
                nbOfProgram = 4;
            }

            byte[] allStdFeaturesArray = new byte[nbOfProgram * nbOfStdFeatures];


            foreach (Program program in AllPrograms)
            {
                // Only programs whose index is below the slot count are copied; the rest leave no
                // trace in the array.
                if (((byte)program.Index < nbOfProgram))
                {
                    StandardFeatures standardFeatures = program.StandardFeatures;

                    if (standardFeatures == null)
                    {
                        // A program without features gets a default block of the same size, so its
                        // slot is still filled.
                        standardFeatures = StandardFeatures.Default(nbOfStdFeatures);
                    }

                    // Example with 9 features: an 81-byte array, with the program at index 5
                    // written from offset 45.
                    Array.Copy(standardFeatures.StandardFeaturesBLE.StandardFeaturesArray, 0, allStdFeaturesArray, (byte)program.Index * nbOfStdFeatures, nbOfStdFeatures);
                }
            }

            return allStdFeaturesArray;
        }

        internal void SetRSSI(int rssiValue)
        {
            int maxRSSIValue = rssiValue;

            // Zero means no reading and counts as the weakest value. Readings are clamped to
            // -108..-32 dBm, so -20 becomes -32 and -120 becomes -108.
            if (rssiValue == 0)
            {
                maxRSSIValue = HearingGlobals.RSSINoSignalInDb;
            }
            else if (rssiValue < HearingGlobals.RSSINoSignalInDb)
            {
                maxRSSIValue = HearingGlobals.RSSINoSignalInDb;
            }
            else if (rssiValue > HearingGlobals.RSSIFullSignalInDb)
            {
                maxRSSIValue = HearingGlobals.RSSIFullSignalInDb;
            }
            // Every sample, including the clamped no-signal value, goes into the average and is
            // announced at once with the updated RSSI.
            rssiMovingAverage.AddValue(maxRSSIValue);
            OnRSSIUpdated(RSSI);
        }

        /// <summary>
        /// Backing delegate for RSSIUpdated; the custom accessors keep the subscriber count and the
        /// sample reset in step with it.
        /// </summary>
        private event EventHandler<RSSIUpdatedEventArgs> rssiUpdated;
        public event EventHandler<RSSIUpdatedEventArgs> RSSIUpdated
        {
            add
            {
                lock (SyncLock)
                {
                    // The first subscriber starts from an empty average and gets one event right
                    // away; when the last one leaves, the samples are cleared.
                    bool raiseInitialEvent = rssiUpdated == null;
                    if (raiseInitialEvent)
                    {
                        rssiMovingAverage.Reset();
                    }

                    rssiUpdated += value;

                    // The count is taken again from the invocation list on each add and remove, so
                    // RSSISubscriberCountChanged fires every time.
                    RSSISubscriberCount = (uint)rssiUpdated.GetInvocationList().Length;

                    if (raiseInitialEvent)
                    {
                        // The first event is raised inside the lock, so the new subscriber runs
                        // while SyncLock is held.
                        OnRSSIUpdated(RSSI);
                    }
                }
            }
            remove
            {
                lock (SyncLock)
                {
                    rssiUpdated -= value;

                    // After the last remove the delegate is null, so the count falls back to 0.
                    RSSISubscriberCount = (uint)(rssiUpdated?.GetInvocationList().Length ?? 0);

                    if (rssiUpdated == null)
                    {
                        rssiMovingAverage.Reset();
                    }
                }
            }
        }

        private void OnRSSIUpdated(RSSIInfo rssiInfo)
        {
            // Called from the RSSIUpdated accessors inside the lock, and from the State setter and
            // SetRSSI outside it.
            rssiUpdated?.Invoke(this, new RSSIUpdatedEventArgs(rssiInfo));
        }


        private uint rssiSubscriberCount = 0;

        internal uint RSSISubscriberCount
        {
            get { return rssiSubscriberCount; }
            set
            {
                // Raises RSSISubscriberCountChanged on every assignment, even when the count is
                // the same.
                rssiSubscriberCount = value;
                OnRSSISubscriberCountChanged();
            }
        }
        internal event EventHandler RSSISubscriberCountChanged;
        private void OnRSSISubscriberCountChanged()
        {
            RSSISubscriberCountChanged?.Invoke(this, EventArgs.Empty);
        }

        #region Platform methods

        public event GetAllGainDataArrayAsync OnGetAllGainDataArrayAsync;

        public async Task<byte[]> GetAllGainDataArrayAsync()
        {
            // Finds this instrument's platform binding through the IConnectionManager singleton
            // and reads the GNAllGainData feature.
            var connectionManager = await Singleton.Get<IConnectionManager>();
            var platformBinding = connectionManager.GetHIPlatformBindingForHI(this);
            if (platformBinding != null && platformBinding.HIPlatform != null)
            {
                var allGainData = await platformBinding.HIPlatform.Get<GNAllGainData>();
                if (allGainData != null)
                {
                    return await allGainData.Read();
                }
            }
            // Returns null when there is no platform binding or the feature is not available.
            return null;
        }

        public event GetADLInfoAsync OnGetADLInfoAsync;

        public async Task<ADLInfo> GetADLInfoAsync()
        {
            // Always returns an ADLInfo: the default one, with data and timestamp filled in only
            // when the GNReadADL feature exists.
            var adlInfo = ADLInfo.Default();
            var connectionManager = await Singleton.Get<IConnectionManager>();
            var platformBinding = connectionManager.GetHIPlatformBindingForHI(this);
            if (platformBinding != null && platformBinding.HIPlatform != null)
            {
                var adl = await platformBinding.HIPlatform.Get<GNReadADL>();
                if (adl != null)
                {
                    adlInfo.ADLData = await adl.Read();
                    adlInfo.Timestamp = adl.Timestamp;
                }
            }
            return adlInfo;
        }

        public event GetChallengeResponseAsync OnGetChallengeResponseAsync;

        public async Task<byte[]> GetChallengeResponseAsync(byte[] challenge)
        {
            // A null challenge throws before any lookup; null is returned when there is no
            // platform or no GNCloudLogin feature.
            if (challenge == null)
                throw new ArgumentNullException(nameof(challenge));

            var connectionManager = await Singleton.Get<IConnectionManager>();
            var platformBinding = connectionManager.GetHIPlatformBindingForHI(this);
            if (platformBinding?.HIPlatform != null)
            {
                var cloudLogin = await platformBinding.HIPlatform.Get<GNCloudLogin>();
                if (cloudLogin != null)
                {
                    return await cloudLogin.Challenge(challenge);
                }
            }
            return null;
        }

        public event GetDeviceHistoryRecordAsync OnGetDeviceHistoryRecordAsync;

        public async Task<byte[]> GetDeviceHistoryRecordAsync(byte[] challenge)
        {
            // A null challenge throws before the busy flag is touched; null is returned when the
            // platform or the GNDHR feature is missing.
            if (challenge == null) throw new ArgumentNullException(nameof(challenge));
            try
            {
                // The busy flag is cleared in finally, so it is reset even if a lookup or read
                // throws.
                GettingDeviceHistoryRecord = true;
                var connectionManager = await Singleton.Get<IConnectionManager>();
                var platformBinding = connectionManager.GetHIPlatformBindingForHI(this);
                if (platformBinding != null && platformBinding.HIPlatform != null)
                {
                    var dhr = await platformBinding.HIPlatform.Get<GNDHR>();
                    if (dhr != null)
                    {
                        return await dhr.GetDHR(challenge);
                    }
                }
            }
            finally
            {
                GettingDeviceHistoryRecord = false;
            }
            return null;
        }

        public event ApplyRemoteFineTuningPackageAsync OnApplyRemoteFineTuningPackageAsync;

        public async Task ApplyRemoteFineTuningPackageAsync(
            byte[] rftInitialAuthenticationPackage,
            byte[] encryptedFittingBlock,
            IProgress<double> progressObserver = null,
            CancellationToken? token = null)
        {
            if (rftInitialAuthenticationPackage == null) throw new ArgumentNullException(nameof(rftInitialAuthenticationPackage));
            if (encryptedFittingBlock == null) throw new ArgumentNullException(nameof(encryptedFittingBlock));
            // Only one package may be in progress at a time. Without a registered handler, the
            // call does nothing.
            if (ApplyingRemoteFineTuningPackage) throw new InvalidStateException("Remote finetuning packages must be applied one at a time");

            if (OnApplyRemoteFineTuningPackageAsync != null)
            {
                ApplyingRemoteFineTuningPackage = true;
                try
                {
                    // The handler gets the arguments unchanged, including a null progress observer
                    // or token; its exceptions reach the caller after the busy flag is cleared.
                    await OnApplyRemoteFineTuningPackageAsync(
                        rftInitialAuthenticationPackage,
                        encryptedFittingBlock,
                        progressObserver,
                        token);
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    ApplyingRemoteFineTuningPackage = false;
                }
            }
        }

        #endregion

        #region Simulated values

        public void SetState(HearingInstrumentState stateParam)
        {
            // Each Set* method here passes its value to the matching setter only in demo mode, so
            // the same notifications and side effects follow as for real data.
            if (IsInDemoMode())
            {
                State = stateParam;
            }
        }

        public void SetConnectingProgress(double progress)
        {
            if (IsInDemoMode())
            {
                ConnectingProgress = progress;
            }
        }

        public void SetBatteryLevel(byte batteryLevelParam)
        {
            if (IsInDemoMode())
            {
                BatteryLevel = batteryLevelParam;
            }
        }

        public void SetBatteryChargerState(HIBatteryChargerState batteryChargerStateParam)
        {
            if (IsInDemoMode())
            {
                BatteryChargerState = batteryChargerStateParam;
            }
        }

        public void SetIsDeviceConnected(bool isDeviceConnectedParam)
        {
            if (IsInDemoMode())
            {
                IsDeviceConnected = isDeviceConnectedParam;
            }
        }

        public void SetMixInState(HIMixInState mixInStateParam)
        {
            if (IsInDemoMode())
            {
                MixInState = mixInStateParam;
            }
        }

        public void SetIsRemoteControlPaired(bool isRemoteControlPairedParam)
        {
            if (IsInDemoMode())
            {
                IsRemoteControlPaired = isRemoteControlPairedParam;
            }
        }

        public void SetIsBTBPaired(bool isBTBPairedParam)
        {
            if (IsInDemoMode())
            {
                IsBTBPaired = isBTBPairedParam;
            }
        }

        public void SetRechargeableStatus(bool isRechargeableParam)
        {
            if (IsInDemoMode())
            {
                // This local shadows the info field and holds a copy, so the name change takes
                // effect only through the assignment below.
                HearingInstrumentInfo info = Info;
                // The device name decides the battery type, so the rechargeable name brings in
                // charger support through BatteryChargingSupported.
                info.DeviceName = (isRechargeableParam ? "RS.D1.Top.BeBTE45DWHO.0.0" : "RS.P6.Top.BeBTE13DWHO.0.0");
                Info = info;
            }
        }

        public void SetSatisfyActivated(bool satisfyActivatedParam)
        {
            if (IsInDemoMode())
            {
                SatisfyActivated = satisfyActivatedParam;
            }
        }

        public void SetSatisfyProgress(ushort satisfyProgressParam)
        {
            if (IsInDemoMode())
            {
                SatisfyProgress = satisfyProgressParam;
            }
        }

        public void SetGainInfoEnabled(bool gainInfoEnabledParam)
        {
            if (IsInDemoMode())
            {
                GainInfoEnabled = gainInfoEnabledParam;
            }
        }

        public void RaiseAvailableProgramsPropertyChanged()
        {
            // Only announces; the available list itself is rebuilt on every read.
            if (IsInDemoMode())
            {
                RaisePropertyChanged(() => AvailablePrograms);
            }
        }

        #endregion
    }
}
