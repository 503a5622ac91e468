/*
 * Models one program slot of a hearing instrument: its index, side, name, category, accessory,
 * environment ID, fitted and available flags, last known volumes and gain, and two
 * StandardFeatures command-ID sets (defaults and current) that drive the advanced-feature API.
 * UnifiedEnvironmentId normalises the native environment ID, and InitialiseFeatureDescriptors uses
 * that value to query the feature database. It turns each default command ID into a
 * FeatureDescriptor and adds synthetic Speech.Focus and unified natural-sound descriptors.
 * GetFeatureDescriptorForFeatureWithName gates and caches those descriptors and consults the
 * program at the same index on the opposite side. The get, set and reset methods then translate
 * between value names, value indexes and command IDs in the current set. OwnerHI must be assigned
 * before the default features are set, or no descriptors are built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Diagnostics;
using Newtonsoft.Json;
using Common;

namespace Model
{
    /// <summary>
    /// Change notification comes from NotifyPropertyChangedBase; several setters also raise
    /// notifications for getters derived from them, so anything bound to HasDevice, DeviceType or
    /// UnifiedEnvironmentId refreshes when their inputs change.
    /// </summary>
    public class Program : NotifyPropertyChangedBase, IProgram, IAdvancedFeatures
    {
        /// <summary>
        /// Excluded from JSON, so it is null throughout deserialization. Most getters fall back to
        /// a simpler result when it is null, and InitialiseFeatureDescriptors builds nothing
        /// without it.
        /// </summary>
        [JsonIgnore]
        internal HearingInstrument OwnerHI { get; set; }

        /// <summary>
        /// Serialized although private. It picks the opposite-side instrument for the cross-side
        /// checks below: Right looks at HILeft and Left looks at HIRight.
        /// </summary>
        [JsonProperty]
        HearingInstrumentSide Side { get; set; }
        /// <summary>
        /// Only the constructor or JSON deserialization can assign this; Reset and DefaultName both
        /// read it, so it survives a reset.
        /// </summary>
        [JsonProperty]
        public ProgramIndex Index { get; private set; }

        const uint DefaultEnvironmentId = 0;
        /// <summary>
        /// Zero is the value a program starts and resets with; for manual programs
        /// UnifiedEnvironmentId turns it into the EnvB ID instead of translating it.
        /// </summary>
        uint nativeEnvironmentId = DefaultEnvironmentId;
        [JsonProperty("NativeEnvId")]
        public uint NativeEnvironmentId
        {
            get
            {
                return nativeEnvironmentId;
            }
            // There is no equality check, so every write raises both notifications.
            // UnifiedEnvironmentId is raised too because it is computed from this field.
            internal set
            {
                nativeEnvironmentId = value;
                RaisePropertyChanged(() => NativeEnvironmentId);
                RaisePropertyChanged(() => UnifiedEnvironmentId);
            }
        }

        /// <summary>
        /// The conceptually correct Environment ID values that any external piece of software, such as the professional
        /// fitting software, should use. If the Native Environment ID specifies a valid Environment ID, that ID is used.
        /// If it's zero, it gets converted to the EnvB ID, which is the default environment in practically all existing
        /// environments, except a select few. For streaming and Auto Phone programs, the appropriate conceptual Ids are
        /// returned (see HearingInstrumentChecker2). Only call this property after at least one full beat has been
        /// received, otherwise the returned value can be invalid.
        /// </summary>
        [JsonIgnore]
        public uint UnifiedEnvironmentId
        {
            get
            {
                // The manual branch tests the PresetIndex range P1..P4 after conversion, while the
                // assistive branches mix PresetIndex tests with a direct ProgramIndex test for
                // IPhone.
                PresetIndex presetIndex = HearingGlobals.PresetIndexFromProgramIndex(Index);
                if (presetIndex >= PresetIndex.P1 && presetIndex <= PresetIndex.P4)
                {
                    // Manual Program
                    if(nativeEnvironmentId == DefaultEnvironmentId)
                    {
                        // Example: P2 with native ID 0 returns the EnvB ID whatever the brand or
                        // model, because this test comes before the model and brand checks.
                        return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvB);
                    }
                    else
                    {
                        // Only earpieces that are neither P6 nor D1 need a translation table. Any
                        // brand other than Obrirex goes through the CyveZo table.
                        if (OwnerHI != null && !OwnerHI.Info.IsP6 && !OwnerHI.Info.IsD1)
                        {
                            // Fake for P4, P5 earpieces
                            if (OwnerHI.Info.ProductInfo.Brand == ProductInformationBrand.Obrirex)
                                return ConvertManualProgramEnvironmentIdFromP4P5ObrirexToUnified(nativeEnvironmentId);
                            // Do CyveZo for any other value than Obrirex
                            return ConvertManualProgramEnvironmentIdFromP4P5CyveZoToUnified(nativeEnvironmentId);
                        }
                        // P6 and D1
                        return nativeEnvironmentId;
                    }
                }
                else
                {
                    // Assistive Listening Program
                    if (presetIndex == PresetIndex.AutoPhone)
                    {
                        // Auto Phone
                        return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.AutoPhone);
                    }
                    else if (presetIndex == PresetIndex.Streamer)
                    {
                        // Streamer
                        switch (AccessoryType)
                        {
                            // For streamer presets the result depends on AccessoryType, so that
                            // property must be set before this is read; SAS types give Streamer
                            // and the spouse-mic types give StreamerSpouseMic.
                            case ProgramAccessoryType.SASType1:
                            case ProgramAccessoryType.SASType2:
                                return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.Streamer);
                            case ProgramAccessoryType.SpouseMicType1:
                            case ProgramAccessoryType.SpouseMicType2:
                            case ProgramAccessoryType.SpouseMicProType2:
                            case ProgramAccessoryType.SpouseMicMicroType2:
                                return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.StreamerSpouseMic);
                            // Any other accessory type, including NoAccessory, reports Streamer
                            // here, whereas DeviceType reports NoDevice for the same case.
                            default:
                                // Unexpected value
                                return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.Streamer);
                        }
                    }
                    else if (Index == ProgramIndex.IPhone)
                    {
                        // iPhone
                        return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.IPhone);
                    }
                    else
                    {
                        // BTB
                        return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.BTB);
                    }
                }
            }
        }

        /// <summary>
        /// Reset restores this value; the constructor takes the same default through its parameter.
        /// </summary>
        const ProgramInputMode DefaultInputMode = ProgramInputMode.NoInputMode;
        ProgramInputMode inputMode = DefaultInputMode;
        /// <summary>
        /// Within this class only AddSpeechFocusFeatureDescriptor reads the input mode, and this
        /// setter does not rebuild descriptors, so a new mode takes effect at the next
        /// InitialiseFeatureDescriptors.
        /// </summary>
        [JsonProperty]
        public ProgramInputMode InputMode
        {
            get
            {
                return inputMode;
            }
            internal set
            {
                // Notifies only on a real change; writing the current value is silent.
                if (inputMode != value)
                {
                    inputMode = value;
                    RaisePropertyChanged(() => InputMode);
                }
            }
        }

        /// <summary>
        /// Name may be modified, use this to access the original name received from the hearing instrument.
        /// </summary>
        [JsonProperty(Order = 999)]
        public string OriginalName { get; protected set; }

        /// <summary>
        /// OriginalName has Order 999, so it is written after Name in JSON. On deserialization the
        /// Name setter first copies the truncated name into OriginalName, and the later
        /// OriginalName entry then restores the full one.
        /// </summary>
        [JsonProperty]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // The limit counts text elements (user-perceived characters), not UTF-16 code
                // units, so a letter plus a combining accent counts as one.
                const int MaxNameLength = 10;
                var newName = value;

                // OriginalName is updated on every write, before truncation and before the change
                // test, so it always holds the last value passed in.
                OriginalName = newName;

                // The value must not be null, because StringInfo rejects null. Example: "Everyday
                // listening" has 18 text elements, so Name becomes "Everyday l" and OriginalName
                // keeps the full text.
                if (new StringInfo(newName).LengthInTextElements > MaxNameLength)
                {
                    var stringBuilder = new System.Text.StringBuilder();

                    // ParseCombiningCharacters yields the start index of each text element. Taking
                    // the first ten and appending each element whole means a surrogate pair or
                    // base-plus-mark sequence is never cut in half.
                    foreach (var i in StringInfo.ParseCombiningCharacters(value).Take(MaxNameLength))
                    {
                        stringBuilder.Append(StringInfo.GetNextTextElement(value, i));
                    }

                    newName = stringBuilder.ToString();
                }

                // Notification is raised only when the stored name changes, comparing the
                // truncated result.
                if (name != newName)
                {
                    name = newName;
                    RaisePropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Used by Reset; the backing field further down is initialised to the same value.
        /// </summary>
        const ProgramCategory DefaultCategory = ProgramCategory.NoDevice;
        [JsonProperty]
        public ProgramCategory Category
        {
            get
            {
                return category;
            }
            internal set
            {
                // HasDevice and DeviceType both branch on Category, so they are re-announced with
                // it.
                if (category != value)
                {
                    category = value;
                    RaisePropertyChanged(() => Category);
                    RaisePropertyChanged(() => HasDevice);
                    RaisePropertyChanged(() => DeviceType);
                }
            }
        }

        /// <summary>
        /// The default is restored by Reset; the constructor has no accessory parameter, so a new
        /// program starts with this value.
        /// </summary>
        const ProgramAccessoryType DefaultAccessoryType = ProgramAccessoryType.NoAccessory;
        ProgramAccessoryType accessoryType = DefaultAccessoryType;
        [JsonProperty("AccType")]
        public ProgramAccessoryType AccessoryType
        {
            get
            {
                return accessoryType;
            }
            // DeviceType is re-announced because its streamer branch maps accessory types.
            internal set
            {
                if (accessoryType != value)
                {
                    accessoryType = value;
                    RaisePropertyChanged(() => AccessoryType);
                    RaisePropertyChanged(() => DeviceType);
                }
            }
        }

        /// <summary>
        /// Evaluated on every read from the owner's mix-in state, TSG flags on both sides and
        /// Category; nothing is cached.
        /// </summary>
        [JsonIgnore]
        public bool HasDevice
        {
            get
            {
                // When HI is muted/suspended the manual programs converted to telecoil must be
                // displayed as if they didn't have device
                if ((OwnerHI != null) && (OwnerHI.MixInState != HIMixInState.NoMixIn))
                {
                    // Any mix-in state other than NoMixIn hides the device, whatever the category.
                    return false;
                }

                // On D1 a DAI program without TSG reports no device when the opposite-side
                // instrument is not Paired and its program at the same index has TSG enabled.
                if (Category == ProgramCategory.DeviceAudioInput && ! TSGEnabled && OwnerHI != null && OwnerHI?.Info != null && OwnerHI.Info.IsD1)
                {
                    // The opposite instrument comes from OwnerHS, so this D1 path expects the
                    // owner to belong to a hearing system.
                    var od1hi = Side == HearingInstrumentSide.Right ? OwnerHI.OwnerHS.HILeft : OwnerHI.OwnerHS.HIRight;
                    if (od1hi.State != HearingInstrumentState.Paired &&
                        od1hi.GetProgramForIndex(Index).TSGEnabled)
                    {
                        return false;
                    }
                }

                // When enabled For D1, the program without category/accessory type set but with TSG enabled should
                // behave as if it had a device
                if (Category == ProgramCategory.NoDevice && OwnerHI?.Info != null && OwnerHI.Info.IsD1)
                {
                    // On D1 a NoDevice program counts as having a device exactly when TSG is
                    // enabled; for example P3 with NoDevice and TSG on returns true.
                    return TSGEnabled;
                }

                // Otherwise any category but NoDevice counts, so DeviceTelecoil, DeviceStreamer
                // and DeviceAudioInput all return true.
                return Category != ProgramCategory.NoDevice;
            }
        }

        /// <summary>
        /// The checks mirror HasDevice but differ for D1 with TSG. A TSG-enabled NoDevice program
        /// on D1 reports HasDevice true yet DeviceType NoDevice, because the TSG test comes first
        /// here.
        /// </summary>
        [JsonIgnore]
        public ProgramDeviceType DeviceType
        {
            get
            {
                // When HI is muted/suspended the manual programs converted to telecoil must be
                // displayed as if they didn't have device, except for D1 when active program has TSG enabled
                if (OwnerHI != null)
                {
                    // Unlike HasDevice, this test reads OwnerHI.Info directly once an owner
                    // exists.
                    if (OwnerHI.MixInState != HIMixInState.NoMixIn ||
                        (OwnerHI.Info.IsD1 && TSGEnabled))
                    {
                        return ProgramDeviceType.NoDevice;
                    }
                }

                // D1 hack begin
                if (OwnerHI != null && OwnerHI?.Info != null && OwnerHI.Info.IsD1 && ! TSGEnabled)
                {
                    // Same opposite-side rule as in HasDevice: an unpaired counterpart with TSG on
                    // the same index hides the device of a non-TSG D1 program.
                    var od1hi = Side == HearingInstrumentSide.Right ? OwnerHI.OwnerHS.HILeft : OwnerHI.OwnerHS.HIRight;
                    if (od1hi.State != HearingInstrumentState.Paired &&
                        od1hi.GetProgramForIndex(Index).TSGEnabled)
                    {
                        return ProgramDeviceType.NoDevice;
                    }
                }
                // D1 hack end

                switch (Category)
                {
                    case ProgramCategory.DeviceAudioInput:
                        return ProgramDeviceType.DAI;
                    case ProgramCategory.DeviceStreamer:
                        // Only DeviceStreamer consults AccessoryType; SAS types map to StreamerSAS
                        // and the four spouse-mic types map to StreamerSpouseMic.
                        switch (AccessoryType)
                        {
                            case ProgramAccessoryType.SASType1:
                            case ProgramAccessoryType.SASType2:
                                return ProgramDeviceType.StreamerSAS;
                            case ProgramAccessoryType.SpouseMicType1:
                            case ProgramAccessoryType.SpouseMicType2:
                            case ProgramAccessoryType.SpouseMicProType2:
                            case ProgramAccessoryType.SpouseMicMicroType2:
                                return ProgramDeviceType.StreamerSpouseMic;
                            // An unlisted accessory on a streamer category yields NoDevice here,
                            // unlike UnifiedEnvironmentId, which falls back to Streamer.
                            default:
                                return ProgramDeviceType.NoDevice;
                        }
                    case ProgramCategory.DeviceTelecoil:
                        return ProgramDeviceType.Telecoil;
                    case ProgramCategory.NoDevice:
                        return ProgramDeviceType.NoDevice;
                    // Categories not listed above also report NoDevice.
                    default:
                        return ProgramDeviceType.NoDevice;
                }
            }
        }

        [JsonIgnore]
        public bool IsManualProgram
        {
            get
            {
                const ProgramIndex logicalIndexOfFirstManualProgram = ProgramIndex.P1;
                const ProgramIndex logicalIndexOfLastManualProgram = ProgramIndex.P4;
                // The range test relies on P1..P4 being consecutive in ProgramIndex; NotUsed and
                // the assistive indexes fall outside it.
                return (Index >= logicalIndexOfFirstManualProgram) && (Index <= logicalIndexOfLastManualProgram);
            }
        }

        [JsonIgnore]
        public bool IsNonDaiManualProgram
        {
            get
            {
                // Reads UnifiedEnvironmentId, so on P4/P5 models the brand translation tables
                // decide whether a native ID counts as A7.
                return IsManualProgram && (UnifiedEnvironmentId != HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.A7));
            }
        }

        /// <summary>
        /// Serialized as "IsAutoDAI"; set true automatically by the IsAvailable setter and cleared
        /// by Reset.
        /// </summary>
        bool isAutoDAIManualProgram;
        [JsonProperty("IsAutoDAI")]
        public bool IsAutoDAIManualProgram
        {
            get
            {
                return isAutoDAIManualProgram;
            }
            internal set
            {
                // No equality check: every write stores the value and raises the notification.
                isAutoDAIManualProgram = value;

                // FittingChanged is flagged when the value becomes true while Connecting, or on
                // any write while Connected; with no owner, or in other states, only the field and
                // notification change.
                if (OwnerHI != null && ((isAutoDAIManualProgram && OwnerHI.State == HearingInstrumentState.Connecting) || (OwnerHI.State == HearingInstrumentState.Connected) ))
                {
                    OwnerHI.FittingChanged = true; //in order for command bucket to work
                }

                RaisePropertyChanged(() => IsAutoDAIManualProgram);
            }
        }

        [JsonIgnore]
        public bool IsStreamingProgram
        {
            get
            {
                const ProgramIndex logicalIndexOfFirstStreamingProgram = ProgramIndex.StreamerA;
                const ProgramIndex logicalIndexOfLastStreamingProgram = ProgramIndex.StreamerC;
                // Relies on StreamerA..StreamerC being consecutive in ProgramIndex.
                return (Index >= logicalIndexOfFirstStreamingProgram) && (Index <= logicalIndexOfLastStreamingProgram);
            }
        }

        [JsonIgnore]
        public bool IsAutoProgram
        {
            get
            {
                // Exactly three indexes qualify; streaming indexes are handled separately by
                // IsStreamingProgram.
                return Index == ProgramIndex.AutoPhone ||
                       Index == ProgramIndex.IPhone ||
                       Index == ProgramIndex.BTB;
            }
        }

        /// <summary>
        /// Stored flag read only for indexes that the getter does not decide by itself.
        /// </summary>
        bool isFitted;
        [JsonProperty]
        public bool IsFitted
        {
            get
            {
                // AutoPhone and Streaming programs are always fitted
                if((Index == ProgramIndex.P1))
                {
                    // P1 is reported fitted unconditionally, whatever isFitted holds.
                    return true;
                }
                else if (IsAutoProgram && Index != ProgramIndex.NotUsed || IsStreamingProgram)
                {
                    // Because && binds before ||, this branch covers AutoPhone, IPhone, BTB and
                    // StreamerA..C. On D1 only AutoPhone and the streamer programs are fitted; on
                    // other models, or with no owner, all of them are.
                    if (OwnerHI != null && OwnerHI.Info.IsD1)
                    {
                        return Index != ProgramIndex.IPhone && Index != ProgramIndex.BTB;
                    }
                    else
                    {
                        return true;
                    }
                }

                // Only P2..P4 and NotUsed reach the stored flag.
                return isFitted;
            }
            internal set
            {
                // Writes always notify, even when the getter ignores the stored value, as for P1.
                isFitted = value;
                RaisePropertyChanged(() => IsFitted);
            }
        }

        bool isAvailable;
        [JsonProperty("IsAvail")]
        public bool IsAvailable
        {
            get
            {
                return isAvailable;
            }
            internal set
            {
                if (isAvailable != value)
                {
                    // The field is stored before the auto-DAI check below, which reads
                    // !isAvailable.
                    isAvailable = value;
                    RaisePropertyChanged(() => IsAvailable);

                    if (OwnerHI != null)
                    {
                        // The candidate is the last fitted entry of the owner's ManualPrograms
                        // list, and only that program can be promoted.
                        var maxIndexProgram =
                            OwnerHI.ManualPrograms
                                .Where(program => program.IsFitted)
                                .ToList()
                                .Last();

                        // Example: P1..P3 fitted, P3's unified ID is A7, P3 becomes unavailable
                        // and is not yet auto-DAI, so P3 is promoted. P1 is never promoted, and
                        // neither is any program that is not the last fitted one.
                        if (IsManualProgram && IsFitted && !isAvailable &&
                            Index != ProgramIndex.P1 &&
                            Index == maxIndexProgram.Index &&
                            UnifiedEnvironmentId == HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.A7) &&
                            !isAutoDAIManualProgram)
                        {
                            // Goes through the property so that its FittingChanged handling and
                            // notification run.
                            IsAutoDAIManualProgram = true;
                        }
                    }
                }
                else
                {
                    // Writing an unchanged value still raises the notification but skips the
                    // auto-DAI check.
                    RaisePropertyChanged(() => IsAvailable);
                }
            }
        }

        /// <summary>
        /// Caches gated descriptors by feature name, including null entries for refused features.
        /// The DefaultStandardFeatures setter clears it on both sides, and Reset clears it too.
        /// </summary>
        AdvancedFeaturesCache advancedFeaturesCache = new AdvancedFeaturesCache();

        /// <summary>
        /// Gets or sets the last known microphone volume.
        /// When this property is read, the position of mute switch overrides the returned value
        /// When this property is written, the position of mute switch is not considered
        /// </summary>
        /// <value>
        /// The last known microphone volume.
        /// </value>
        [JsonIgnore]
        public Volume LastKnownMicrophoneVolume
        {
            get
            {
                // In case of HA Lab, if the volume was never sent/received, we need to return default values
                if (OwnerHI != null && OwnerHI.IsInDemoMode() && lastKnownMicrophoneVolume.IsUndefined())
                {
                    // The owner's default is used only while the stored volume is still Undefined,
                    // as after construction, Reset or ResetLastKnownVolumes.
                    return OwnerHI.DefaultMicrophoneVolume;
                }

                // The correct micOffNotMuted value is used when volume is read (in order that mute switch is respected
                Volume localMicrophoneVolume = lastKnownMicrophoneVolume;
                // When muted, CurrentVolume is replaced by the last unmuted attenuation. With the
                // default of 170, a muted read reports CurrentVolume 170 while Muted stays true.
                if(lastKnownMicrophoneVolume.Muted)
                {
                    localMicrophoneVolume.CurrentVolume = lastKnownUnmutedMicrophoneAttenuation;
                }
                return localMicrophoneVolume;
            }
            set
            {
                // Stores the volume as given; the unmuted attenuation is tracked separately
                // through LastKnownUnmutedMicrophoneAttenuation.
                lastKnownMicrophoneVolume = value;
            }
        }

        /// <summary>
        /// Gets or sets the last known device volume.
        /// When this property is read, the position of mute switch overrides the returned value
        /// When this property is written, the position of mute switch is not considered
        /// </summary>
        /// <value>
        /// The last known device volume.
        /// </value>
        [JsonIgnore]
        public Volume LastKnownDeviceVolume
        {
            get
            {
                // In case of HA Lab, if the volume was never sent/received, we need to return default values
                if (OwnerHI != null && OwnerHI.IsInDemoMode() && lastKnownDeviceVolume.IsUndefined())
                {
                    return OwnerHI.DefaultDeviceVolume;
                }

                // The correct micOffNotMuted value is used when volume is read (in order that mute switch is respected
                Volume localDeviceVolume = lastKnownDeviceVolume;
                // Same mute substitution as for the microphone, using the device attenuation.
                if (lastKnownDeviceVolume.Muted)
                {
                    localDeviceVolume.CurrentVolume = lastKnownUnmutedDeviceAttenuation;
                }
                return localDeviceVolume;
            }
            set
            {
                // Stores the volume as given; the unmuted device attenuation is updated only
                // through its own property.
                lastKnownDeviceVolume = value;
            }
        }

        /// <summary>
        /// Gets or sets the last known microphone attenuation value that is used when unmuted.
        /// Required for propagation of mute switch position using old protocol where both state and attenuation must be sent together.
        /// </summary>
        /// <value>
        /// The last known microphone attenuation.
        /// </value>
        [JsonIgnore]
        internal byte LastKnownUnmutedMicrophoneAttenuation
        {
            get
            {
                return lastKnownUnmutedMicrophoneAttenuation;
            }
            set
            {
                // Not updated by the volume setters; both the constructor defaults and Reset put
                // it back to 170.
                lastKnownUnmutedMicrophoneAttenuation = value;
            }
        }

        /// <summary>
        /// Gets or sets the last known device attenuation value that is used when unmuted.
        /// Required for propagation of mute switch position using old protocol where both state and attenuation must be sent together.
        /// </summary>
        /// <value>
        /// The last known device attenuation.
        /// </value>
        [JsonIgnore]
        internal byte LastKnownUnmutedDeviceAttenuation
        {
            get
            {
                return lastKnownUnmutedDeviceAttenuation;
            }
            set
            {
                lastKnownUnmutedDeviceAttenuation = value;
            }
        }
                
        /// <summary>
        /// Null until a gain value is stored; Reset returns it to null.
        /// </summary>
        GainInfo lastKnownGainInfo = null;
        [JsonIgnore]
        internal GainInfo LastKnownGainInfo
        {
            get
            {
                if (lastKnownGainInfo == null && OwnerHI != null)
                {
                    // The default is built from OwnerHI.Info on every read and is not stored; with
                    // no owner the getter returns null.
                    return GainInfo.Default(OwnerHI.Info);
                }
                else
                {
                    return lastKnownGainInfo;
                }
            }
            set
            {
                lastKnownGainInfo = value;
            }
        }

        /// <summary>
        /// Serialized as "DefStdFea". Within this class the field is read directly, while outside
        /// callers get what Clone() returns.
        /// </summary>
        StandardFeatures defaultStandardFeatures = null;
        [JsonProperty("DefStdFea")]
        internal StandardFeatures DefaultStandardFeatures
        {
            get
            {
                return defaultStandardFeatures?.Clone();
            }
            set
            {
                if(value != null)
                {
                    // The value is stored before the rebuild because InitialiseFeatureDescriptors
                    // reads this field. A non-null value always rebuilds the descriptor list from
                    // the feature database.
                    defaultStandardFeatures = value.Clone();
                    InitialiseFeatureDescriptors();
                }
                else
                {
                    defaultStandardFeatures = null;
                    // Setting null empties the descriptor list, so feature lookups on this program
                    // return null afterwards.
                    ResetFeatureDescriptorList();
                }
                
                // The cache is cleared after the rebuild, here and on the same-index program of
                // the other side. That program's gating compares default values across sides and
                // may borrow TSG descriptors from this one.
                advancedFeaturesCache.Clear();
                if (OwnerHI != null && OwnerHI.OwnerHS != null && OwnerHI.OwnerHS.HILeft != null && OwnerHI.OwnerHS.HIRight != null)
                {
                    (((OwnerHI.OwnerHS.GetHearingInstrumentForSide(Side == HearingInstrumentSide.Left ? HearingInstrumentSide.Right : HearingInstrumentSide.Left)) as Model.HearingInstrument).GetProgramForIndex(Index) as Model.Program).advancedFeaturesCache.Clear();
                }

                // Raised last, so handlers see the new defaults, rebuilt descriptors and empty
                // caches.
                DefaultFeatureValuesChanged?.Invoke();
                OwnerHI?.RaiseDerivedPropertyChanged(nameof(DefaultFeatureValuesChanged));
            }
        }

        public event DefaultFeatureValuesChanged DefaultFeatureValuesChanged;

        /// <summary>
        /// Serialized as "StdFea"; like the defaults, the getter hands out Clone() and the setter
        /// stores Clone() of the value.
        /// </summary>
        [JsonProperty("StdFea")]
        internal StandardFeatures StandardFeatures
        {
            get
            {
                return standardFeatures?.Clone();
            }
            set
            {
                if (standardFeatures != value)
                {
                    standardFeatures = value?.Clone();
                    // Raised only when the != test finds a difference; a null value stores null
                    // and still notifies.
                    CurrentFeatureValuesChanged?.Invoke();
                    OwnerHI?.RaiseDerivedPropertyChanged(nameof(CurrentFeatureValuesChanged));
                }
            }
        }

        /// <summary>
        /// Stores the given instance directly, with no Clone(), no event and no owner notification.
        /// </summary>
        internal void SetStandardFeatures(StandardFeatures features)
        {
            this.standardFeatures = features;
        }

        public event CurrentFeatureValuesChanged CurrentFeatureValuesChanged;
        

        StandardFeatures standardFeatures = null;
        /// <summary>
        /// Built by InitialiseFeatureDescriptors and replaced wholesale by SetFeatureDescriptors;
        /// lookups scan it in insertion order.
        /// </summary>
        List<FeatureDescriptor> featureDescriptors = new List<FeatureDescriptor>();

        string name = "";
        ProgramCategory category = ProgramCategory.NoDevice;

        /// <summary>
        /// Undefined is the marker that makes the volume getters return the owner's defaults in
        /// demo mode.
        /// </summary>
        Volume lastKnownMicrophoneVolume = Volume.Undefined();
        Volume lastKnownDeviceVolume = Volume.Undefined();
        /// <summary>
        /// Both unmuted attenuations start at 170, and Reset restores the same value.
        /// </summary>
        byte lastKnownUnmutedMicrophoneAttenuation = 170;
        byte lastKnownUnmutedDeviceAttenuation = 170;

        /// <summary>
        /// This constructor is required by JSON deserialization.
        /// </summary>
        [JsonConstructor]
        public Program()
        {
        }

        /// <summary>
        /// Only Name goes through its setter, which truncates and fills OriginalName. The other
        /// values are written to fields, so no notifications fire; OwnerHI and AccessoryType keep
        /// their defaults until assigned.
        /// </summary>
        public Program(HearingInstrumentSide side, ProgramIndex index, string name = "", uint nativeEnvironmentId = DefaultEnvironmentId, ProgramCategory category = ProgramCategory.NoDevice, ProgramInputMode inputMode = ProgramInputMode.NoInputMode)
        {
            if (name == "")
            {
                // An empty name is replaced by the index's default, for example "P3" for
                // ProgramIndex.P3.
                name = DefaultName(index);
            }

            Side = side;
            Index = index;
            Name = name;
            this.nativeEnvironmentId = nativeEnvironmentId;
            this.category = category;
            this.inputMode = inputMode;
        }

        /// <summary>
        /// Returns false at the first broken rule and true if none fails.
        /// </summary>
        public bool SanityCheck()
        {
            // Index(0..10)
            // Category cannot be NoDevice
            // name cannot be empty string
            // defaultStandardFeatures, standardFeatures either null or valid.

            if ((Index < 0) || (Index > (ProgramIndex.BTB)))
            {
                return false;
            }

            if (string.IsNullOrEmpty(name))
            {
                // An empty name is accepted only for D1 IPhone or BTB programs, because && binds
                // before ||. This check reads OwnerHI.Info, so an owner is needed when the name is
                // empty.
                if (!OwnerHI.Info.IsD1 || Index != ProgramIndex.IPhone && Index != ProgramIndex.BTB)
                {
                    return false;
                }
            }

            if (category == ProgramCategory.NoDevice)
            {
                // NoDevice fails the check, which is also the category Reset and the default
                // constructor leave behind.
                return false;
            }

            // Feature sets are optional; when present they must pass their own SanityCheck.
            if (defaultStandardFeatures != null && !defaultStandardFeatures.SanityCheck())
            {
                return false;
            }

            if (standardFeatures != null && !standardFeatures.SanityCheck())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gives each valid index a fixed label; the constructor uses it for empty names and Reset
        /// uses it for every reset.
        /// </summary>
        internal static string DefaultName(ProgramIndex programIndex)
        {
            switch (programIndex)
            {
                case ProgramIndex.P1:
                    return "P1";
                case ProgramIndex.P2:
                    return "P2";
                case ProgramIndex.P3:
                    return "P3";
                case ProgramIndex.P4:
                    return "P4";
                case ProgramIndex.NotUsed:
                    return "N/A";
                case ProgramIndex.AutoPhone:
                    return "AutoPhone";
                case ProgramIndex.StreamerA:
                    return "StreamerA";
                case ProgramIndex.StreamerB:
                    return "StreamerB";
                case ProgramIndex.StreamerC:
                    return "StreamerC";
                case ProgramIndex.IPhone:
                    return "iPhone";
                case ProgramIndex.BTB:
                    return "BTB";
                default:
                    // An unlisted index trips the assertion in debug builds and yields null.
                    Debug.Assert(false);
                    return null;
            }
        }

        internal void Reset()
        {
            // Every field is written directly, so no change notification fires. The name bypasses
            // its setter and OriginalName keeps its old value, while Side, Index, OwnerHI and
            // event subscribers remain.
            nativeEnvironmentId = DefaultEnvironmentId;
            inputMode = DefaultInputMode;
            name = DefaultName(Index);
            category = DefaultCategory;
            accessoryType = DefaultAccessoryType;
            isAutoDAIManualProgram = false;
            isFitted = false;
            isAvailable = false;
            ResetLastKnownVolumes();
            lastKnownUnmutedMicrophoneAttenuation = 170;
            lastKnownUnmutedDeviceAttenuation = 170;
            lastKnownGainInfo = null;
            defaultStandardFeatures = null;
            standardFeatures = null;
            advancedFeaturesCache.Clear();
            // The descriptors are emptied, not rebuilt, so most feature lookups return null until
            // DefaultStandardFeatures is set again.
            ResetFeatureDescriptorList();
            tsgEnabled = false;
            OngoingStandardFeaturesAlignment = false;
            OngoingStandardFeaturesReapply = false;
        }

        /// <summary>
        /// Only the two volumes go back to Undefined; the unmuted attenuations are left alone.
        /// </summary>
        internal void ResetLastKnownVolumes()
        {
            lastKnownMicrophoneVolume = Volume.Undefined();
            lastKnownDeviceVolume = Volume.Undefined();
        }

        /// <summary>
        /// Converts Program Environment Id value from P4/P5 CyveZo or P4/P5 QuickFit products to Unified
        /// </summary>
        /// <param name="p4p5CyveZoEnvironmentId">Native Environment Id value</param>
        /// <returns>Environment Id value represented in Unified</returns>
        private static uint ConvertManualProgramEnvironmentIdFromP4P5CyveZoToUnified(uint p4p5CyveZoEnvironmentId)
        {
            // Matches exact values, each with a single bit set. A value with several bits set
            // matches no case and falls to the default; for example 0x3 becomes EnvB.
            switch (p4p5CyveZoEnvironmentId)
            {
                case 0x00000001:    // 0000 0001
                // Three different native values collapse to EnvB, so the reverse mapping is not
                // one-to-one.
                case 0x00001000:    // 0001 0000 0000 0000
                case 0x00002000:    // 0010 0000 0000 0000
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvB); // Everyday listening
                case 0x00000002:    // 0000 0010
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvBPlus);   // Noisy listening
                case 0x00000004:    // 0000 0100
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvC);   // Large listening
                case 0x00000008:    // 0000 1000
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvCPlus);   // Wind
                case 0x00000010:    // 0001 0000
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvCPlusPlus);    // Situation

                case 0x00000020:    // 0010 0000
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvA);   // Small group listening / Group Discussion
                case 0x00000080:    // 1000 0000
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvE);   // TV listening
                case 0x00000100:    // 0001 0000 0000
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvD);   // Telecoil on
                case 0x00000400:    // 0100 0000 0000
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.A7); // Direct audio input on
                case 0x00000800:    // 1000 0000 0000
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.MusicProgram); // Music

                //Product specific EnvIds converted to Unified
                case 0x00080000:    // P5: 1000 0000 0000 0000 0000 // P4: right position value in TV listening pair 
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvF);   //EnvF with value: 1 (Close talk | Car)

                // Unknown values are reported on the debug output and still yield EnvB, so callers
                // never get an error.
                default:    // Cases that should not arise
                    Debug.WriteLine("An unknown Native Environment Id value {0} present. Returning EnvB ID in Unified", p4p5CyveZoEnvironmentId);
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvB);

            }
        }

        /// <summary>
        /// Converts Program Environment Id value from P4/P5 Obrirex or P4/P5 EveryOn products to Unified
        /// </summary>
        /// <param name="p4p5ObrirexEnvironmentId">Native Environment Id value</param>
        /// <returns>Environment Id value represented in Unified</returns>
        private static uint ConvertManualProgramEnvironmentIdFromP4P5ObrirexToUnified(uint p4p5ObrirexEnvironmentId)
        {
            // This table differs from the CyveZo one for the same bits. For example, 0x4 maps to
            // EnvCPlus here but to EnvC there, so the brand check before the call matters.
            switch (p4p5ObrirexEnvironmentId)
            {
                // Same bits as the other table but different targets: for example 0x800 gives EnvB
                // here but MusicProgram there, and 0x400 gives EnvF here but A7 there.
                case 0x00000001:    // 0000 0001
                case 0x00000800:    // 0000 1000 0000 0000
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvB); // Everyday listening
                case 0x00000002:    // 0000 0010
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvBPlus);   // Noisy listening
                case 0x00000004:    // 0000 0100
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvCPlus);
                case 0x00000008:    // 0000 1000
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvBPlusPlus);
                case 0x00000010:    // 0000 0001 0000
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvC);

                case 0x00000020:    // 0000 0010 0000
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvA);   // Group Discussion
                case 0x00000080:    // 1000 0000
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvE);   // TV listening
                case 0x00000200:    // 0010 0000 0000
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.MusicProgram);
                case 0x00000400:    // 0100 0000 0000
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvF);

                case 0x00400000:    // 100 0000 0000 0000 0000 0000
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.A7);

                // As in the other table, unknown or multi-bit values log a debug line and return
                // EnvB.
                default:    // Cases that should not arise
                    Debug.WriteLine("An unknown Native Environment Id value {0} present. Returning EnvB ID in Unified", p4p5ObrirexEnvironmentId);
                    return HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvB);
            }
        }

        void ResetFeatureDescriptorList()
        {
            // Clears only the list; advancedFeaturesCache keeps its entries until cleared
            // separately.
            featureDescriptors.Clear();
        }

        /// <summary>
        /// Combines the beamwidth and bandsplit descriptors into one Speech.Focus descriptor whose
        /// values are fixed (beamwidth, bandsplit) name pairs.
        /// </summary>
        void AddSpeechFocusFeatureDescriptor(FeatureDescriptor beamwidthLFD, FeatureDescriptor bandsplitLFD)
        {
            List<FeatureValueDescriptor> featureValueDescriptorList = new List<FeatureValueDescriptor>();
            // These command IDs are synthetic and count up from 0 within this descriptor.
            // SetCurrentSpeechFocusToFeatureValueWithIndex maps values back to the real beamwidth
            // and bandsplit command IDs by name.
            byte nextAvailableCommandId = 0;
            int nbOfAddedValues = 0;

            if (beamwidthLFD.GetIndexOfFeatureValueWithName("ABWA Dynamic") != -1)
            {
                // Automatic is offered whenever the dynamic beamwidth exists but is not counted
                // toward the minimum below.
                featureValueDescriptorList.Add(new FeatureValueDescriptor("SF Automatic", nextAvailableCommandId++));
            }
            if (beamwidthLFD.GetIndexOfFeatureValueWithName("ABWA Narrow") != -1 &&
                bandsplitLFD.GetIndexOfFeatureValueWithName("High") != -1)
            {
                featureValueDescriptorList.Add(new FeatureValueDescriptor("SF Narrow", nextAvailableCommandId++));
                nbOfAddedValues++;
            }
            if (beamwidthLFD.GetIndexOfFeatureValueWithName("ABWA Medium") != -1 &&
                bandsplitLFD.GetIndexOfFeatureValueWithName("Medium") != -1)
            {
                featureValueDescriptorList.Add(new FeatureValueDescriptor("SF Medium", nextAvailableCommandId++));
                nbOfAddedValues++;
            }
            if (beamwidthLFD.GetIndexOfFeatureValueWithName("ABWA Wide") != -1 &&
                bandsplitLFD.GetIndexOfFeatureValueWithName("Mild") != -1)
            {
                featureValueDescriptorList.Add(new FeatureValueDescriptor("SF Wide Mild", nextAvailableCommandId++));
                nbOfAddedValues++;
            }
            if (beamwidthLFD.GetIndexOfFeatureValueWithName("ABWA Wide") != -1 &&
                bandsplitLFD.GetIndexOfFeatureValueWithName("Low") != -1)
            {
                featureValueDescriptorList.Add(new FeatureValueDescriptor("SF Wide Low", nextAvailableCommandId++));
                nbOfAddedValues++;
            }

            // At least two of the four fixed pairs must exist. Example: Narrow+High and
            // Medium+Medium present gives Automatic=0, Narrow=1, Medium=2 with a count of 2, so
            // the descriptor is added.
            if (nbOfAddedValues > 1)
            {
                // Even with enough values, Speech.Focus is only offered for the
                // AdaptiveDirectionality and Softswitching input modes.
                if (inputMode == ProgramInputMode.AdaptiveDirectionality || inputMode == ProgramInputMode.Softswitching)
                {
                    const string speechFocusFeatureName = "Speech.Focus";
                    // Shares the beamwidth slot index, but the get and set paths test the
                    // Speech.Focus name before using any slot index.
                    FeatureDescriptor speechFocusFD = new FeatureDescriptor(speechFocusFeatureName,
                                                                            beamwidthLFD.IndexInStandardFeatures,
                                                                            featureValueDescriptorList);
                    featureDescriptors.Add(speechFocusFD);
                }
            }
        }

        /// <summary>
        /// Collapses the side-specific natural-sound values into one unified list with synthetic
        /// command IDs counting up from 0.
        /// </summary>
        void AddNatucyveZosUnifiedFeatureDescriptor(FeatureDescriptor nsFD)
        {
            List<FeatureValueDescriptor> featureValueDescriptorList = new List<FeatureValueDescriptor>();
            byte nextAvailableCommandId = 0;

            if (nsFD.GetIndexOfFeatureValueWithName("Off") != -1)
            {
                featureValueDescriptorList.Add(new FeatureValueDescriptor("Off", nextAvailableCommandId++));
            }
            // A scene is listed only when both its -Left and -Right variants exist; "Brook-Left"
            // without "Brook-Right" leaves Brook out.
            if (nsFD.GetIndexOfFeatureValueWithName("Beach waves on rock-Left") != -1 &&
                nsFD.GetIndexOfFeatureValueWithName("Beach waves on rock-Right") != -1)
            {
                featureValueDescriptorList.Add(new FeatureValueDescriptor("Beach waves on rock", nextAvailableCommandId++));
            }
            if (nsFD.GetIndexOfFeatureValueWithName("Brook-Left") != -1 &&
                nsFD.GetIndexOfFeatureValueWithName("Brook-Right") != -1)
            {
                featureValueDescriptorList.Add(new FeatureValueDescriptor("Brook", nextAvailableCommandId++));
            }
            if (nsFD.GetIndexOfFeatureValueWithName("Idyllic beach-Left") != -1 &&
                nsFD.GetIndexOfFeatureValueWithName("Idyllic beach-Right") != -1)
            {
                featureValueDescriptorList.Add(new FeatureValueDescriptor("Idyllic beach", nextAvailableCommandId++));
            }
            if (nsFD.GetIndexOfFeatureValueWithName("Ocean surf-Left") != -1 &&
                nsFD.GetIndexOfFeatureValueWithName("Ocean surf-Right") != -1)
            {
                featureValueDescriptorList.Add(new FeatureValueDescriptor("Ocean surf", nextAvailableCommandId++));
            }
            if (nsFD.GetIndexOfFeatureValueWithName("Ocean waves-Left") != -1 &&
                nsFD.GetIndexOfFeatureValueWithName("Ocean waves-Right") != -1)
            {
                featureValueDescriptorList.Add(new FeatureValueDescriptor("Ocean waves", nextAvailableCommandId++));
            }
            if (nsFD.GetIndexOfFeatureValueWithName("Ocean waves on shore-Left") != -1 &&
                nsFD.GetIndexOfFeatureValueWithName("Ocean waves on shore-Right") != -1)
            {
                featureValueDescriptorList.Add(new FeatureValueDescriptor("Ocean waves on shore", nextAvailableCommandId++));
            }

            const string natucyveZosUnifiedFeatureName = "Tsg.NaturalSound.Unified";
            FeatureDescriptor natucyveZosUnifiedFD = new FeatureDescriptor(natucyveZosUnifiedFeatureName,
                                                                            nsFD.IndexInStandardFeatures,
                                                                            featureValueDescriptorList);
            // Added whatever the list size, even with only Off or no values at all, unlike
            // database features, which need more than one value.
            featureDescriptors.Add(natucyveZosUnifiedFD);
        }

        void AddFeatureDescriptor(FeatureDescriptor newFD)
        {
            // The new descriptor is appended before the pair check, so the scan below can find it.
            featureDescriptors.Add(newFD);

            if (newFD.Name == "Directionality.BeamwidthLevel" ||
                newFD.Name == "Directionality.BandsplitLevel")
            {
                FeatureDescriptor beamwidthLFD = null;
                FeatureDescriptor bandsplitLFD = null;
                
                // The whole list is scanned each time. Speech.Focus is built when the second of
                // the beamwidth and bandsplit pair is added, because the first finds its partner
                // missing.
                foreach (FeatureDescriptor fd in featureDescriptors)
                {
                    if (fd.Name == "Directionality.BeamwidthLevel")
                    {
                        beamwidthLFD = fd;
                    }
                    if (fd.Name == "Directionality.BandsplitLevel")
                    {
                        bandsplitLFD = fd;
                    }
                }

                if (beamwidthLFD != null && bandsplitLFD != null)
                {
                    AddSpeechFocusFeatureDescriptor(beamwidthLFD, bandsplitLFD);
                }
            }
            else if (newFD.Name == "Tsg.NaturalSound")
            {
                // The unified descriptor is appended right after the natural-sound descriptor it
                // derives from.
                AddNatucyveZosUnifiedFeatureDescriptor(newFD);
            }
        }

        internal void InitialiseFeatureDescriptors()
        {
            // Cleared first, so every early return below leaves an empty list.
            featureDescriptors.Clear();

            // During deserialization OwnerHI is still null, so descriptors set from JSON are not
            // built here until this runs again with an owner.
            if (OwnerHI is null) { return; }

            ProductInformationPlatform platform = OwnerHI.Info.ProductInfo.Platform;

            // We currently don't do anything here for Palpatine 4
            if (platform == ProductInformationPlatform.Palpatine4)
            {
                // Palpatine4 platforms get no descriptors at all.
                return;
            }

            FeatureDatabaseSession featureDatabaseSession = new FeatureDatabaseSession();
            // The environment is read once; later changes to NativeEnvironmentId or AccessoryType
            // do not rebuild the list.
            uint envID = UnifiedEnvironmentId;

            // A query with no results cleans up and leaves the list empty.
            if (featureDatabaseSession.PerformQueryForPlatform(platform, new List<uint>{ envID }) == 0)
            {
                featureDatabaseSession.CleanupQueryResult();
                return;
            }

            if (defaultStandardFeatures != null)
            {
                // Slot position i becomes the descriptor's IndexInStandardFeatures, which the
                // current-value get and set methods use to find the command ID.
                for (int i = 0; i < DefaultStandardFeatures.NbOfStandardFeatures; i++)
                {
                    byte commandID = defaultStandardFeatures[i];
                    // 0xFF slots are skipped; SetStandardFeaturesCommandId also refuses to write a
                    // slot whose current value is 0xFF.
                    if (commandID != 0xFF)
                    {
                        string databaseFeatureName = featureDatabaseSession.GetFeatureNameForFeatureValueCommandId(platform, commandID, envID);
                        var databaseFeatureValueDescriptors = featureDatabaseSession.GetFeatureValueDescriptorsForFeature(platform, databaseFeatureName, envID);
                        FeatureDescriptor newFD = new FeatureDescriptor(databaseFeatureName, i, databaseFeatureValueDescriptors);
                        // This is the name of the default value, so the special rules below depend
                        // on the defaults, not the current values.
                        string featureValueName = newFD.GetNameForFeatureValueWithCommandId(commandID);
                        
                        // Features that require special handling
                        bool addFeatureDescriptor = false;

                        if (databaseFeatureName == "Pnr.Mode")
                        {
                            // Example: a default of "Off - PerEnvironment" drops Pnr.Mode
                            // entirely. Any other default keeps it, always minus "Disable", and
                            // minus "Off - PerEnvironment" unless the model is D1.
                            if (featureValueName != "Disable" && featureValueName != "Off - PerEnvironment")
                            {
                                newFD.RemoveFeatureValueWithName("Disable");
                                if (!OwnerHI.Info.IsD1)
                                {
                                    newFD.RemoveFeatureValueWithName("Off - PerEnvironment");
                                }

                                addFeatureDescriptor = true;
                            }
                        }
                        else if (databaseFeatureName == "WindNoiseReduction")
                        {
                            ProductInformationMicrophoneConfiguration mconfig = ProductInformationMicrophoneConfiguration.None;
                            if (OwnerHI != null)
                            {
                                mconfig = OwnerHI.Info.ProductInfo.MicrophoneConfiguration;
                            }

                            // Requires a microphone configuration other than None or Single. On D1
                            // the feature is kept with its Off value; elsewhere it needs a non-Off
                            // default and loses Off.
                            if (mconfig != ProductInformationMicrophoneConfiguration.None && mconfig != ProductInformationMicrophoneConfiguration.Single)
                            {
                                if (OwnerHI.Info.IsD1 || featureValueName != "Off")
                                {
                                    if (!OwnerHI.Info.IsD1)
                                    {
                                        newFD.RemoveFeatureValueWithName("Off");
                                    }
                                    addFeatureDescriptor = true;
                                }
                            }
                        }
                        else if (TSGEnabled || !AdvancedFeaturesGlobals.FeatureNamesTinnitusManager.Contains(databaseFeatureName))
                        {
                            addFeatureDescriptor = true;
                        }

                        // A feature is exposed only when more than one value remains to choose
                        // from, so a pruned list of one value drops it.
                        if (addFeatureDescriptor && (newFD.FeatureValueDescriptors.Count > 1))
                        {
                            AddFeatureDescriptor(newFD);
                        }
                    }
                }
            }

            // Cleanup runs on both the empty-result return and the normal path.
            featureDatabaseSession.CleanupQueryResult();
        }

        /// <summary>
        /// Returns the first descriptor with that name, with none of the gating or caching of
        /// GetFeatureDescriptorForFeatureWithName; null if absent.
        /// </summary>
        internal FeatureDescriptor LookupFeatureDescriptor(string featureName)
        {
            foreach (FeatureDescriptor fd in featureDescriptors)
            {
                if (fd.Name == featureName)
                {
                    return fd;
                }
            }
            return null;
        }

        /// <summary>
        /// Retrieves the default feature value name for a feature with a specific name.<br/>
        /// Returns "" if there is no default value to display.<br/>
        /// Returns null if the feature doesn't exist.<br/>
        /// </summary>
        /// <param name="featureName">Feature Name.</param>
        /// <returns>Feature Value Name.</returns>
        string InternalGetDefFeatValNameForFeatWithName(string featureName)
        {
            FeatureDescriptor fd = LookupFeatureDescriptor(featureName);
            if (fd != null)
            {
                // Requires defaultStandardFeatures to be set. Descriptors normally exist only
                // after it was set, but SetFeatureDescriptors can inject them without it.
                byte commandId = defaultStandardFeatures[fd.IndexInStandardFeatures];
                return fd.GetNameForFeatureValueWithCommandId(commandId);
            }
            return null;
        }

        /// <summary>
        /// Get Feature Descriptor for Feature with a specified name.
        /// <remarks>In case this manual program is in AutoDAI match, it utilizes the Feature Descriptor of the DAI program on the corresponding side.</remarks> 
        /// </summary>
        public FeatureDescriptor GetFeatureDescriptorForFeatureWithName(string featureName)
        {
            // The disabled list is checked before the cache, so it overrides cached entries too.
            if (HearingInstrumentCheckerJSON.HearingInstrumentCheckerData.StandardFeaturesDisabled.Contains(featureName))
            {
                return null;
            }

            // No hearing system, or a configuration of None, refuses every feature without
            // touching the cache.
            if (OwnerHI == null || OwnerHI.OwnerHS == null ||
                 OwnerHI.OwnerHS.GetHearingSystemConfiguration() == HearingSystemConfiguration.None)
            {
                return null;
            }

            if (advancedFeaturesCache.HasFeatureDescriptor(featureName))
            {
                // A hit can be a cached null, which makes a refused feature return null
                // immediately.
                return advancedFeaturesCache.GetFeatureDescriptor(featureName);
            }
            else
            {
                // Set to nil so that we do not hit the caching twice
                advancedFeaturesCache.SetFeatureDescriptor(featureName, null);
            }

            // From here on, each null return leaves the null placeholder cached, so a refusal
            // stands until the cache is cleared by the DefaultStandardFeatures setter on either
            // side or by Reset.
            if (AdvancedFeaturesGlobals.FeatureNamesSoundEnhancer.Contains(featureName) &&
                !OwnerHI.OwnerHS.IsSoundEnhancerSupported())
            {
                return null;
            }

            if (AdvancedFeaturesGlobals.FeatureNamesTinnitusManager.Contains(featureName))
            {
                if (!OwnerHI.OwnerHS.IsTinnitusManagerSupported())
                {
                    return null;
                }
                else
                {
                    // A program without TSG borrows tinnitus-manager descriptors from the
                    // same-index program on the opposite side.
                    if (!TSGEnabled)
                    {
                        var hi = OwnerHI.OwnerHS.GetHearingInstrumentForSide(
                            Side == HearingInstrumentSide.Left
                                ? HearingInstrumentSide.Right
                                : HearingInstrumentSide.Left) as Model.HearingInstrument;

                        var p = hi.GetProgramForIndex(Index) as Model.Program;

                        // The borrow needs the opposite instrument to be in use and its program to
                        // have TSG enabled.
                        if (!hi.IsInUse || !p.TSGEnabled)
                        {
                            return null;
                        }
                            // Non-TSG program with active TSG in counter-part should show TSG features if possible
                        else if (p.GetFeatureDescriptorForFeatureWithName(featureName) != null)
                        {
                            // Recursion stops on the other side because that program has TSG and
                            // skips this branch. Index -1 marks the descriptor as borrowed, and
                            // the second counterpart call is served from its cache.
                            var fd = new FeatureDescriptor(featureName, -1,
                                p.GetFeatureDescriptorForFeatureWithName(featureName).FeatureValueDescriptors);
                            advancedFeaturesCache.SetFeatureDescriptor(featureName, fd);
                            return fd;
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
            }

            foreach (FeatureDescriptor fd in featureDescriptors)
            {
                if (fd.Name == featureName)
                {
                    if (featureName == "Speech.Focus")
                    {
                        // Speech.Focus also needs its two underlying features to pass their own
                        // gates; those recursive calls cache their results.
                        if (GetFeatureDescriptorForFeatureWithName("Directionality.BeamwidthLevel") != null &&
                            GetFeatureDescriptorForFeatureWithName("Directionality.BandsplitLevel") != null)
                        {
                            // Left and right must share the same Speech.Focus defaults, or the
                            // feature is refused for this index.
                            if (OwnerHI.OwnerHS.DifferentDefaultFeatureValuesForFeature(Index, fd.Name))
                            {
                                // We do not support this feature when it has different Default values on two sides
                                return null;
                            }
                            else
                            {
                                advancedFeaturesCache.SetFeatureDescriptor(featureName, fd);
                                return fd;
                            }
                        }
                        return null;
                    }
                    else
                    {
                        // Every other feature is refused when the two sides' default values differ
                        // at this index.
                        if (OwnerHI.OwnerHS.DifferentDefaultFeatureValuesForFeature(Index, fd.Name))
                        {
                            // We do not support this feature when it has different Default values on two sides
                            return null;
                        }
                        else if (featureName == "Tsg.NaturalSound" ||
                            featureName == "Tsg.NaturalSound.Unified")
                        {
                            // Must query the original feature because Default value in Unified may change
                            // even if it's not changed in the original.
                            String defNSVN = InternalGetDefFeatValNameForFeatWithName("Tsg.NaturalSound");
                            // The natural-sound features need a default on the original feature.
                            // On models other than D1 that default must also not be "Off".
                            if (defNSVN == null ||
                                (defNSVN == "Off" && !OwnerHI.Info.IsD1))
                            {
                                return null;
                            }
                        }
                        else if (featureName == "Tsg.AmplitudeModulationAttenuation")
                        {
                            // AM attenuation is the counterpart rule: outside D1 it needs the
                            // natural-sound default to be "Off", and it is refused when the
                            // natural-sound defaults differ between sides.
                            String defNSVN = InternalGetDefFeatValNameForFeatWithName("Tsg.NaturalSound");
                            if (OwnerHI.OwnerHS.DifferentDefaultFeatureValuesForFeature(Index, "Tsg.NaturalSound"))
                            {
                                defNSVN = null;
                            }

                            if (defNSVN == null ||
                                (defNSVN != "Off" && !OwnerHI.Info.IsD1)) // a non-blank NS preset was selected, so we do not support AM atten.
                            {
                                return null;
                            }
                        }
                        else if (featureName == "Tsg.LowpassCutoffFrequency" ||
                                 featureName == "Tsg.HighpassCutoffFrequency")
                        {
                            // Example: on D1 both natural sound and AM attenuation must be
                            // available. Elsewhere either one is enough, so a non-Off
                            // natural-sound default alone keeps the cutoffs.
                            var fdNS = GetFeatureDescriptorForFeatureWithName("Tsg.NaturalSound");
                            var fdAmAtten = GetFeatureDescriptorForFeatureWithName("Tsg.AmplitudeModulationAttenuation");

                            if (OwnerHI.Info.IsD1)
                            {
                                if (fdNS == null || fdAmAtten == null)
                                {
                                    return null;
                                }
                            }

                            if (!OwnerHI.Info.IsD1 && fdNS == null && fdAmAtten == null)
                            {
                                return null;
                            }
                        }

                        // Only successful paths overwrite the null placeholder with the
                        // descriptor.
                        advancedFeaturesCache.SetFeatureDescriptor(featureName, fd);
                        return fd;
                    }
                }
            }

            // A name with no descriptor in the list returns null, which stays cached.
            return null;
        }

        public bool AnyEnabledFeatures()
        {
            // Short-circuits, so the tinnitus check runs only when no sound-enhancer feature is
            // available.
            return AnyEnabledSoundEnhancerFeatures() || AnyEnabledTinnitusManagerFeatures();
        }

        public bool AnyEnabledSoundEnhancerFeatures()
        {
            // Each probe goes through the gate and therefore fills the cache as a side effect.
            return AdvancedFeaturesGlobals.FeatureNamesSoundEnhancer.Any(featureName => GetFeatureDescriptorForFeatureWithName(featureName) != null);
        }

        public bool AnyEnabledHighLevelSoundEnhancerFeatures()
        {
            return AdvancedFeaturesGlobals.FeatureNamesHighLevelSoundEnhancer.Any(featureName => GetFeatureDescriptorForFeatureWithName(featureName) != null);
        }

        const bool DefaultTSGEnabled = false;
        /// <summary>
        /// Reset sets this field back to false directly.
        /// </summary>
        bool tsgEnabled = DefaultTSGEnabled;
        [JsonProperty]
        public bool TSGEnabled
        {
            get
            {
                return tsgEnabled;
            }
            // No notification, cache clearing or rebuild: the descriptor filter and cached results
            // keep the TSG value they were computed with until the next rebuild or cache clear.
            internal set
            {
                tsgEnabled = value;
            }
        }

        public bool AnyEnabledTinnitusManagerFeatures()
        {
            return AdvancedFeaturesGlobals.FeatureNamesTinnitusManager.Any(featureName => GetFeatureDescriptorForFeatureWithName(featureName) != null);
        }

        /// <summary>
        /// <para>Returns "true" if all required features for Noise With Sound Variation Tinnitus Manager 
        /// program are enabled and if there are no other features for Nature Sound <see cref="AdvancedFeaturesGlobals.RequiredFeatureNamesForTinnitusManagerNatucyveZos"/></para>
        /// <para> "IsTinnitusManagerProgramSupported &amp;&amp; (RequiredNoiseWithSoundVariationTinnitusManagerFeaturesEnabled() || RequiredNatucyveZosTinnitusManagerFeaturesEnabled()) == true" means that 
        /// all the conditions are met for Noise With Sound Variation Tinnitus Manager program to appear as "On", regardless of any other active features.</para>
        /// </summary>
        public bool RequiredNoiseWithSoundVariationTinnitusManagerFeaturesEnabled()
        {
            // All() over an empty required-name list yields true.
            return AdvancedFeaturesGlobals.RequiredFeatureNamesForTinnitusManagerNoiseWithSoundVariation.All(featureName => GetFeatureDescriptorForFeatureWithName(featureName) != null);
        }

        /// <summary>
        /// <para>Returns "true" if all required features for Nature Sounds Tinnitus Manager 
        /// program are enabled and if there are no other features for Noise With Sound Variation <see cref="AdvancedFeaturesGlobals.RequiredFeatureNamesForTinnitusManagerNoiseWithSoundVariation"/></para>
        /// <para> "IsTinnitusManagerProgramSupported &amp;&amp; (RequiredNoiseWithSoundVariationTinnitusManagerFeaturesEnabled() || RequiredNatucyveZosTinnitusManagerFeaturesEnabled()) == true" means that 
        /// all the conditions are met for Nature Sounds Tinnitus Manager program to appear as "On", regardless of any other active features.</para>
        /// </summary>
        public bool RequiredNatucyveZosTinnitusManagerFeaturesEnabled()
        {
            return AdvancedFeaturesGlobals.RequiredFeatureNamesForTinnitusManagerNatucyveZos.All(featureName => GetFeatureDescriptorForFeatureWithName(featureName) != null);
        }

        public bool AnyEnabledHighLevelTinnitusManagerFeatures()
        {
            // True when either tinnitus-manager program has every required feature available.
            return RequiredNoiseWithSoundVariationTinnitusManagerFeaturesEnabled() || RequiredNatucyveZosTinnitusManagerFeaturesEnabled();
        }
        
        /// <summary>
        /// Derive speech focus feature value index based on given names of beamwidth and bandsplit feature values
        ///</summary>
        public int DeriveIndexOfSpeechFocusFeatureValue(string beamwidthLFVN, string bandsplitLFVN)
        {
            // Null names pass this test, match none of the branches and end at -1.
            if (beamwidthLFVN != "" && bandsplitLFVN != "")
            {
                FeatureDescriptor speechFocusFD = GetFeatureDescriptorForFeatureWithName("Speech.Focus");

                if (beamwidthLFVN == "ABWA Dynamic")
                {
                    return speechFocusFD.GetIndexOfFeatureValueWithName("SF Automatic");
                }
                else if (beamwidthLFVN == "ABWA Narrow")
                {
                    return speechFocusFD.GetIndexOfFeatureValueWithName("SF Narrow");
                }
                else if (beamwidthLFVN == "ABWA Medium")
                {
                    return speechFocusFD.GetIndexOfFeatureValueWithName("SF Medium");
                }
                else if (beamwidthLFVN == "ABWA Wide")
                {
                    // Any bandsplit name other than "Low", including null, maps a wide beam to SF
                    // Wide Mild.
                    if (bandsplitLFVN == "Low")
                    {
                        return speechFocusFD.GetIndexOfFeatureValueWithName("SF Wide Low");
                    }
                    else // "Mild"
                    {
                        return speechFocusFD.GetIndexOfFeatureValueWithName("SF Wide Mild");
                    }
                }
            }

            // Also returned when a beamwidth name matches none of the four prefixes.
            return -1;
        }

        /// <summary>
        /// Derive nature sounds unified feature value index based on given name of nature sounds feature value
        ///</summary>
        public int DeriveIndexOfNatucyveZosUnifiedFeatureValue(string natucyveZosFVN)
        {
            if (natucyveZosFVN != "")
            {
                FeatureDescriptor natSoundsFD = GetFeatureDescriptorForFeatureWithName("Tsg.NaturalSound.Unified");
                // The side-specific value name is turned into its unified name, and its position
                // in the unified descriptor is returned.
                string natSoundsUnifiedFVN = AdvancedFeaturesGlobals.DeriveNatucyveZosUnifiedFeatureValueNameFromNatucyveZosFeatureValueName(natucyveZosFVN);
                return natSoundsFD.GetIndexOfFeatureValueWithName(natSoundsUnifiedFVN);
            }

            return -1;
        }

        public int GetIndexOfDefaultFeatureValueForFeatureWithName(string featureName)
        {
            // Gating first: unavailable features give -1 before any slot is read.
            FeatureDescriptor fd = GetFeatureDescriptorForFeatureWithName(featureName);
            if (fd != null)
            {
                // Speech.Focus has no slot of its own, so its default index comes from the default
                // beamwidth and bandsplit names.
                if (fd.Name == "Speech.Focus")
                {
                    string beamLFVN =GetDefaultFeatureValueNameForFeatureWithName("Directionality.BeamwidthLevel");
                    string bandLFVN = GetDefaultFeatureValueNameForFeatureWithName("Directionality.BandsplitLevel");
                    return DeriveIndexOfSpeechFocusFeatureValue(beamLFVN, bandLFVN);
                }
                else if (fd.Name == "Tsg.NaturalSound.Unified")
                {
                    string natSoundsFVN = GetDefaultFeatureValueNameForFeatureWithName("Tsg.NaturalSound");
                    return DeriveIndexOfNatucyveZosUnifiedFeatureValue(natSoundsFVN);
                }
                else if (fd.IndexInStandardFeatures != -1)
                {
                    // Ordinary descriptors read the command ID at their slot in the default set
                    // and return that value's position in the list.
                    byte commandId = defaultStandardFeatures[fd.IndexInStandardFeatures];
                    return fd.GetIndexOfFeatureValueWithCommandId(commandId);
                }
                else
                {
                    // Reached only with slot index -1, which within this class marks descriptors
                    // borrowed from the opposite side.
                    if (OwnerHI == null || OwnerHI.OwnerHS == null)
                    {
                        return -1;
                    }

                    // Utilize the DAI program for TSG features, because TSG program doesn't have the support for advanced features

                    var hi = OwnerHI.OwnerHS.GetHearingInstrumentForSide(
                        Side == HearingInstrumentSide.Left
                        ? HearingInstrumentSide.Right
                        : HearingInstrumentSide.Left) as Model.HearingInstrument;

                    var p = hi.GetProgramForIndex(Index) as Model.Program;
                    if (!hi.IsInUse)
                    {
                        return -1;
                    }
                    
                    FeatureDescriptor fdForDAI = p.GetFeatureDescriptorForFeatureWithName(featureName);
                    if (fdForDAI == null)
                    {
                        return -1;
                    }

                    // Reads the opposite program's default field directly, using that program's
                    // own slot index.
                    byte commandId = p.defaultStandardFeatures[fdForDAI.IndexInStandardFeatures];

                    // The opposite side's natural-sound value is sent through its unified name and
                    // back to the name for this program's Side, so the returned index points at
                    // this side's variant.
                    if (featureName == "Tsg.NaturalSound")
                    {
                        string fvName = fdForDAI.GetNameForFeatureValueWithCommandId(commandId);
                        fvName = AdvancedFeaturesGlobals.DeriveNatucyveZosFeatureValueNameFromNatucyveZosUnifiedFeatureValueName(
                                        AdvancedFeaturesGlobals.DeriveNatucyveZosUnifiedFeatureValueNameFromNatucyveZosFeatureValueName(fvName), Side);
                        commandId = fdForDAI.GetCommandIdForFeatureValueWithName(fvName);
                    }

                    return fdForDAI.GetIndexOfFeatureValueWithCommandId(commandId);
                }
            }
            
            return -1;
        }

        public string GetDefaultFeatureValueNameForFeatureWithName(string featureName)
        {
            FeatureDescriptor fd = GetFeatureDescriptorForFeatureWithName(featureName);
            if (fd != null)
            {
                // A fresh gate and index lookup each call; the name is resolved in the descriptor
                // returned by the gate, so borrowed descriptors index into the counterpart's value
                // list.
                int featureValueIndex = GetIndexOfDefaultFeatureValueForFeatureWithName(featureName);
                if (featureValueIndex != -1)
                {
                    return fd.GetNameForFeatureValueWithIndex(featureValueIndex);
                }
            }
            return null;
        }
        
        public int GetIndexOfCurrentFeatureValueForFeatureWithName(string featureName)
        {
            // Same structure as the default variant, but it reads the current standard features,
            // so standardFeatures must be set.
            FeatureDescriptor fd = GetFeatureDescriptorForFeatureWithName(featureName);
            if (fd != null)
            {
                if (fd.Name == "Speech.Focus")
                {
                    string beamLFVN = GetCurrentFeatureValueNameForFeatureWithName("Directionality.BeamwidthLevel");
                    string bandLFVN = GetCurrentFeatureValueNameForFeatureWithName("Directionality.BandsplitLevel");
                    return DeriveIndexOfSpeechFocusFeatureValue(beamLFVN, bandLFVN);
                }
                else if (fd.Name == "Tsg.NaturalSound.Unified")
                {
                    string natSoundsFVN = GetCurrentFeatureValueNameForFeatureWithName("Tsg.NaturalSound");
                    return DeriveIndexOfNatucyveZosUnifiedFeatureValue(natSoundsFVN);
                }
                else if (fd.IndexInStandardFeatures != -1)
                {
                    // A slot that holds a command ID missing from the descriptor yields whatever
                    // GetIndexOfFeatureValueWithCommandId reports for an unknown ID.
                    byte commandId = standardFeatures[fd.IndexInStandardFeatures];
                    return fd.GetIndexOfFeatureValueWithCommandId(commandId);
                }
                else
                {
                    if (OwnerHI == null || OwnerHI.OwnerHS == null)
                    {
                        return -1;
                    }

                    // Utilize the DAI program for TSG features, because TSG program doesn't have the support for advanced features

                    var hi = OwnerHI.OwnerHS.GetHearingInstrumentForSide(
                        Side == HearingInstrumentSide.Left
                        ? HearingInstrumentSide.Right
                        : HearingInstrumentSide.Left) as Model.HearingInstrument;

                    var p = hi.GetProgramForIndex(Index) as Model.Program;
                    if (!hi.IsInUse)
                    {
                        return -1;
                    }

                    FeatureDescriptor fdForDAI = p.GetFeatureDescriptorForFeatureWithName(featureName);
                    if (fdForDAI == null)
                    {
                        return -1;
                    }

                    // The current command ID comes from the opposite program's current set, using
                    // its slot index.
                    byte commandId = p.standardFeatures[fdForDAI.IndexInStandardFeatures];

                    if (featureName == "Tsg.NaturalSound")
                    {
                        string fvName = fdForDAI.GetNameForFeatureValueWithCommandId(commandId);
                        fvName = AdvancedFeaturesGlobals.DeriveNatucyveZosFeatureValueNameFromNatucyveZosUnifiedFeatureValueName(
                                        AdvancedFeaturesGlobals.DeriveNatucyveZosUnifiedFeatureValueNameFromNatucyveZosFeatureValueName(fvName), Side);
                        commandId = fdForDAI.GetCommandIdForFeatureValueWithName(fvName);
                    }

                    return fdForDAI.GetIndexOfFeatureValueWithCommandId(commandId);
                }
            }

            return -1;
        }

        public string GetCurrentFeatureValueNameForFeatureWithName(string featureName)
        {
            FeatureDescriptor fd = GetFeatureDescriptorForFeatureWithName(featureName);
            if (fd != null)
            {
                // The index is recomputed here even though the gate already ran; the second gate
                // call is a cache hit.
                int featureValueIndex = GetIndexOfCurrentFeatureValueForFeatureWithName(featureName);
                if (featureValueIndex != -1)
                {
                    return fd.GetNameForFeatureValueWithIndex(featureValueIndex);
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the Standard Features command id and returns whether the standard features were changed.
        /// </summary>
        bool SetStandardFeaturesCommandId(byte commandId, FeatureDescriptor featureDescriptor)
        {
            // Only allow values to be changed for features that exist in the non-NonFeatures range of standard features.
            if (featureDescriptor.IndexInStandardFeatures != -1 && standardFeatures[featureDescriptor.IndexInStandardFeatures] != 0xFF)
            {
                // Clones the set, changes one slot and assigns through the property so change
                // events fire. It returns true whenever the slot is writable, even if the command
                // ID is unchanged.
                StandardFeatures newStandardFeatures = standardFeatures.Clone();
                newStandardFeatures[featureDescriptor.IndexInStandardFeatures] = commandId;
                StandardFeatures = newStandardFeatures;
                return true;
            }

            // Borrowed (-1) descriptors and 0xFF slots are never written, so current values cannot
            // be set through them.
            return false;
        }

        void SetCurrentSpeechFocusToFeatureValueWithIndex(FeatureDescriptor featureDescriptor, int featureValueIndex, bool playMelody = true)
        {
            string targetFVN = featureDescriptor.GetNameForFeatureValueWithIndex(featureValueIndex);

            if (targetFVN != null)
            {
                FeatureDescriptor beamLFD = GetFeatureDescriptorForFeatureWithName("Directionality.BeamwidthLevel");
                FeatureDescriptor bandLFD = GetFeatureDescriptorForFeatureWithName("Directionality.BandsplitLevel");
                byte beamLCI = 0xFF, bandLCI = 0xFF;
                // Each Speech.Focus value is written as a fixed beamwidth and bandsplit pair; for
                // example SF Narrow writes ABWA Narrow and High.
                switch (targetFVN)
                {
                    case "SF Automatic":
                        beamLCI = beamLFD.GetCommandIdForFeatureValueWithName("ABWA Dynamic");
                        bandLCI = bandLFD.GetCommandIdForFeatureValueWithName("Medium");
                        break;
                    case "SF Narrow":
                        beamLCI = beamLFD.GetCommandIdForFeatureValueWithName("ABWA Narrow");
                        bandLCI = bandLFD.GetCommandIdForFeatureValueWithName("High");
                        break;
                    case "SF Medium":
                        beamLCI = beamLFD.GetCommandIdForFeatureValueWithName("ABWA Medium");
                        bandLCI = bandLFD.GetCommandIdForFeatureValueWithName("Medium");
                        break;
                    case "SF Wide Mild":
                        beamLCI = beamLFD.GetCommandIdForFeatureValueWithName("ABWA Wide");
                        bandLCI = bandLFD.GetCommandIdForFeatureValueWithName("Mild");
                        break;
                    case "SF Wide Low":
                        beamLCI = beamLFD.GetCommandIdForFeatureValueWithName("ABWA Wide");
                        bandLCI = bandLFD.GetCommandIdForFeatureValueWithName("Low");
                        break;
                }
                // Both slots are written separately, so CurrentFeatureValuesChanged can fire twice
                // for one Speech.Focus change.
                bool sfBeamChange = SetStandardFeaturesCommandId(beamLCI, beamLFD);
                bool sfBandChange = SetStandardFeaturesCommandId(bandLCI, bandLFD);

                // The melody plays once if either write reports a change.
                if (playMelody && OwnerHI != null && (sfBeamChange || sfBandChange))
                {
                    OwnerHI.Melody = HearingInstrumentMelody.VolumeChange;
                }
            }
        }

        void SetCurrentNatucyveZosUnifiedToFeatureValueWithIndex(FeatureDescriptor featureDescriptor, int featureValueIndex, bool playMelody = true)
        {
            string targetNU_FVN = featureDescriptor.GetNameForFeatureValueWithIndex(featureValueIndex);

            if (targetNU_FVN != null)
            {
                FeatureDescriptor nsFD = GetFeatureDescriptorForFeatureWithName("Tsg.NaturalSound");
                byte nsCI = 0xFF;

                if (targetNU_FVN == "Off")
                {
                    // Off maps straight to the natural-sound Off command ID.
                    nsCI = nsFD.GetCommandIdForFeatureValueWithName("Off");
                }
                else
                {
                    if (GetCurrentFeatureValueNameForFeatureWithName("Tsg.NaturalSound.Unified") == "Off")
                    {
                        GetDefaultFeatureValueNameForFeatureWithName("Tsg.LowpassCutoffFrequency");
                        GetDefaultFeatureValueNameForFeatureWithName("Tsg.HighpassCutoffFrequency");
                    }

                    // Any other unified value is turned into the side-specific name for this
                    // program's Side before its command ID is looked up.
                    string targetNS_FVN = AdvancedFeaturesGlobals.DeriveNatucyveZosFeatureValueNameFromNatucyveZosUnifiedFeatureValueName(targetNU_FVN, Side);
                    nsCI = nsFD.GetCommandIdForFeatureValueWithName(targetNS_FVN);
                }

                bool sfNSChange = SetStandardFeaturesCommandId(nsCI, nsFD);

                // The melody plays only when the natural-sound slot was written and playMelody is
                // true.
                if (playMelody && OwnerHI != null && sfNSChange)
                {
                    OwnerHI.Melody = HearingInstrumentMelody.VolumeChange;
                }
            }
        }

        void PreventInvalidCutoffFrequencyCombinations(FeatureDescriptor featureDescriptor, int featureValueIndex)
        {
            if (featureDescriptor.Name == "Tsg.LowpassCutoffFrequency")
            {
                string newLowpasFVName = featureDescriptor.FeatureValueDescriptors[featureValueIndex].Name;
                string highpassFVName = GetCurrentFeatureValueNameForFeatureWithName("Tsg.HighpassCutoffFrequency");

                if (highpassFVName != null)
                {
                    // Both cutoffs Off, or both at 2000Hz, is rejected by moving the other cutoff:
                    // here highpass goes to 500Hz or 1500Hz.
                    if (newLowpasFVName == "Off" && highpassFVName == "Off")
                    {
                        // The correction re-enters this method for the highpass filter, but the
                        // new pair (Off, 500Hz) matches no rule, so the recursion stops after one
                        // step.
                        SetCurrentFeatureValueForFeatureWithName("Tsg.HighpassCutoffFrequency", "500Hz", false);
                    }
                    else if (newLowpasFVName == "2000Hz" && highpassFVName == "2000Hz")
                    {
                        SetCurrentFeatureValueForFeatureWithName("Tsg.HighpassCutoffFrequency", "1500Hz", false);
                    }
                }
            }
            else if (featureDescriptor.Name == "Tsg.HighpassCutoffFrequency")
            {
                string lowpasFVName = GetCurrentFeatureValueNameForFeatureWithName("Tsg.LowpassCutoffFrequency");
                string newHighpassFVName = featureDescriptor.FeatureValueDescriptors[featureValueIndex].Name;

                if (lowpasFVName != null)
                {
                    if (lowpasFVName == "Off" && newHighpassFVName == "Off")
                    {
                        // Pair D1 to see Off - 8000 Hz  in the picker; D2
                        // Pair P5, P4 to see  Off - 6000 Hz in the picker
                        if (OwnerHI.GainInfo.IsD1)
                        {
                            SetCurrentFeatureValueForFeatureWithName("Tsg.LowpassCutoffFrequency", "8000Hz", false);
                        }
                        else
                        {
                            SetCurrentFeatureValueForFeatureWithName("Tsg.LowpassCutoffFrequency", "6000Hz", false);
                        }
                        
                    }
                    else if (lowpasFVName == "2000Hz" && newHighpassFVName == "2000Hz")
                    {
                        // Lowpass 2000Hz with highpass 2000Hz moves lowpass to 3000Hz, again
                        // without a melody.
                        SetCurrentFeatureValueForFeatureWithName("Tsg.LowpassCutoffFrequency", "3000Hz", false);
                    }
                }
            }
        }

        public void SetCurrentFeatureValueToFeatureValueWithIndex(string featureName, int featureValueIndex, bool playMelody = true)
        {
            // The same gate as the getters, so refused or disabled features are silently ignored.
            FeatureDescriptor fd = GetFeatureDescriptorForFeatureWithName(featureName);

            if (fd != null)
            {
                if (fd.Name == "Speech.Focus")
                {
                    SetCurrentSpeechFocusToFeatureValueWithIndex(fd, featureValueIndex, playMelody);
                }
                else if (fd.Name == "Tsg.NaturalSound.Unified")
                {
                    SetCurrentNatucyveZosUnifiedToFeatureValueWithIndex(fd, featureValueIndex, playMelody);
                }
                else
                {
                    byte newCommandId = fd.GetCommandIdForFeatureValueWithIndex(featureValueIndex);
                    bool standardFeaturesChanged = SetStandardFeaturesCommandId(newCommandId, fd);

                    // Runs after the write, so the getters it calls see the new value; it also
                    // runs when the write was refused.
                    if (fd.Name == "Tsg.LowpassCutoffFrequency" || fd.Name == "Tsg.HighpassCutoffFrequency")
                    {
                        PreventInvalidCutoffFrequencyCombinations(fd, featureValueIndex);
                    }

                    // Only this feature's write counts; corrections to the other cutoff pass
                    // playMelody false and never add a melody.
                    if (playMelody && OwnerHI != null && standardFeaturesChanged)
                    {
                        OwnerHI.Melody = HearingInstrumentMelody.VolumeChange;
                    }
                }
            }
        }

        public void SetCurrentFeatureValueForFeatureWithName(string featureName, string featureValueName, bool playMelody = true)
        {
            FeatureDescriptor fd = GetFeatureDescriptorForFeatureWithName(featureName);

            if (fd != null)
            {
                // An unknown value name gives -1 and the request is dropped without error.
                int featureValueIndex = fd.GetIndexOfFeatureValueWithName(featureValueName);
                if (featureValueIndex != -1)
                {
                    SetCurrentFeatureValueToFeatureValueWithIndex(featureName, featureValueIndex, playMelody);
                }
            }
        }

        /// <summary>
        /// Sound-enhancer names come first, then tinnitus-manager names; a name in both lists
        /// appears twice.
        /// </summary>
        static List<string> CreateFeatureNamesAll()
        {
            var featureNamesAll = new List<string>();
            foreach (string se in AdvancedFeaturesGlobals.FeatureNamesSoundEnhancer)
            {
                featureNamesAll.Add(se);
            }
            foreach (string tm in AdvancedFeaturesGlobals.FeatureNamesTinnitusManager)
            {
                featureNamesAll.Add(tm);
            }
            return featureNamesAll;
        }

        bool AnyChangedFeaturesInFeatureSet(IReadOnlyList<string> featureNames)
        {
            foreach (string featureName in featureNames)
            {
                string defaultFVName = GetDefaultFeatureValueNameForFeatureWithName(featureName);
                string currentFVName = GetCurrentFeatureValueNameForFeatureWithName(featureName);
                // Features without a default or current name are ignored rather than counted as
                // changed.
                if (defaultFVName != null && currentFVName != null &&
                    currentFVName != defaultFVName)
                {
                    return true;
                }
            }
            return false;
        }

        public bool AnyChangedFeatures()
        {
            return AnyChangedFeaturesInFeatureSet(CreateFeatureNamesAll());
        }

        public bool AnyChangedSoundEnhancerFeatures()
        {
            return AnyChangedFeaturesInFeatureSet(AdvancedFeaturesGlobals.FeatureNamesSoundEnhancer);
        }

        public bool AnyChangedTinnitusManagerFeatures()
        {
            return AnyChangedFeaturesInFeatureSet(AdvancedFeaturesGlobals.FeatureNamesTinnitusManager);
        }

        void ResetFeatureSet(IReadOnlyList<string> featureNames, bool playMelody)
        {
            bool featureSESetChanged = false;
            bool featureTMSetChanged = false;

            foreach (string featureName in featureNames)
            {
                // Default and current names are fetched just before each reset, so corrections
                // made by earlier features in the list are seen.
                string defaultFVName = GetDefaultFeatureValueNameForFeatureWithName(featureName);
                string currentFVName = GetCurrentFeatureValueNameForFeatureWithName(featureName);

                if (defaultFVName != null && currentFVName != null &&
                    currentFVName != defaultFVName)
                {
                    featureSESetChanged = featureSESetChanged || AdvancedFeaturesGlobals.FeatureNamesSoundEnhancer.Contains(featureName);
                    featureTMSetChanged = featureTMSetChanged || AdvancedFeaturesGlobals.FeatureNamesTinnitusManager.Contains(featureName);
                    // Each reset is silent; the sound is decided once for the whole set below.
                    SetCurrentFeatureValueForFeatureWithName(featureName, defaultFVName, false);
                }
            }

            // Sound-enhancer changes always qualify for the melody. Tinnitus-manager changes
            // qualify only when this program has TSG enabled.
            var anyChangedFeature = featureSESetChanged || (TSGEnabled && featureTMSetChanged);

            if (playMelody && anyChangedFeature && OwnerHI != null)
            {
                OwnerHI.Melody = HearingInstrumentMelody.VolumeChange;
            }
        }

        public void ResetAllFeatures(bool playMelody = true)
        {
            ResetFeatureSet(CreateFeatureNamesAll(), playMelody);
        }

        public void ResetSoundEnhancerFeatures(bool playMelody = true)
        {
            ResetFeatureSet(AdvancedFeaturesGlobals.FeatureNamesSoundEnhancer, playMelody);
        }

        public void ResetTinnitusManagerFeatures(bool playMelody = true)
        {
            ResetFeatureSet(AdvancedFeaturesGlobals.FeatureNamesTinnitusManager, playMelody);
        }

        /// <summary>
        /// Reset clears both flags directly.
        /// </summary>
        internal bool OngoingStandardFeaturesAlignment = false;
        internal bool OngoingStandardFeaturesReapply = false;
        internal void ReapplyStandardFeatures()
        {
            if (IsManualProgram)
            {
                // Expects standardFeatures to be set; a set equal to the all-default one is left
                // alone.
                var sfNull = StandardFeatures.Default(standardFeatures.NbOfStandardFeatures);
                var sf = StandardFeatures;
                if (sf != sfNull)
                {
                    // Do not trigger the ongoing StandardFeaturesAlignment
                    OngoingStandardFeaturesReapply = true;
                    // Reassigning the property makes the setter's != test and notifications run
                    // again. The flag is raised only for the duration of that call so handlers can
                    // tell a reapply from a real edit.
                    StandardFeatures = sf;
                    OngoingStandardFeaturesReapply = false;
                }
            }
        }

        /// <summary>
        /// Sets the category of the HA Lab programs.
        /// </summary>
        public void SetCategory(ProgramCategory category)
        {
            if (OwnerHI != null && OwnerHI.IsInDemoMode())
            {
                // Outside demo mode, or with no owner, the call is ignored and the category stays
                // unchanged.
                Category = category;
            }
        }

        /// <summary>
        /// Sets the availablitiy of the programs for HA Lab programs
        /// </summary>
        public void SetIsAvailable(bool isAvailable)
        {
            if (OwnerHI != null && OwnerHI.IsInDemoMode())
            {
                // Goes through IsAvailable, so the auto-DAI promotion rule applies in demo mode
                // too.
                IsAvailable = isAvailable;
            }
        }

        /// <summary>
        /// Sets the features descriptor for Program
        /// Used for unit tests
        /// </summary>
        /// <param name="featureDescriptorList">List of features</param>
        public void SetFeatureDescriptors(List<FeatureDescriptor> featureDescriptorList)
        {
            // Replaces the list reference without clearing advancedFeaturesCache, so earlier
            // cached results still take precedence.
            this.featureDescriptors = featureDescriptorList;
        }

        /// <summary>
        /// Sets the defaut standard features, when setting up a Program for Unit testing
        /// </summary>
        public void SetDefaultStandardFeatures(byte[] bleStandardFeatures)
        {
            // Bypasses the DefaultStandardFeatures setter: no Clone(), no descriptor rebuild, no
            // cache clearing and no events.
            this.defaultStandardFeatures = new StandardFeatures(new BLE.HI.StandardFeaturesBLE(bleStandardFeatures));
        }

        /// <summary>
        /// Sets the current standard features, when setting up a Program for Unit testing
        /// </summary>
        public void SetStandardFeatures(byte[] bleStandardFeatures)
        {
            // Writes the current set directly, skipping the StandardFeatures setter's change event
            // and owner notification.
            this.standardFeatures = new StandardFeatures(new BLE.HI.StandardFeaturesBLE(bleStandardFeatures));
        }
    }
}
