using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using BLE.HI;
using Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Persistence;

namespace Model
{
    public class HearingSystem : NotifyPropertyChangedBase, IHearingSystem
    {
        private IPersistenceManager persistenceManager;
        private HearingSystemConfiguration oldHearingSystemConfiguration;
        private bool warningIssuedForHearingSystemConfiguration;
        [JsonProperty]
        private HearingInstrument hiLeft;
        [JsonProperty]
        private HearingInstrument hiRight;
        private bool aligningIsAutoDAIManualProgram;
        private string demoModeConfigurationJSON = "";
        private List<string> ignoredPropertiesCache = new List<string>();
        private HearingInstrumentSide lastConnectedSide = HearingInstrumentSide.Right;

        /// <summary>
        /// Order matters: the demo JSON must be set before the instruments are created, and
        /// handlers are attached before the configuration snapshot. Programs are subscribed once
        /// here, so the AllPrograms list must not be replaced later.
        /// </summary>
        public HearingSystem(bool demoMode, string demoModeConfigurationJSON = "")
        {
            persistenceManager = Common.Singleton.Get<IPersistenceManager>().Result;

            // The demo mode configuration must be assigned before creating the hearing instruments.
            this.demoModeConfigurationJSON = demoModeConfigurationJSON;

            // Create the hearing instruments
            hiLeft = CreateHearingInstrument(HearingInstrumentSide.Left, demoMode);
            hiRight = CreateHearingInstrument(HearingInstrumentSide.Right, demoMode);

            // Subscribe to the changes of the hearing instrument
            foreach (HearingInstrument hi in HearingInstruments)
            {
                hi.PropertyChanged += HearingInstrumentPropertyChanged;
                hi.ProgramChangeCompleted += OnProgramChangeCompleted;

                // Subscribe to the programs of the hearing instrument
                foreach (IProgram p in hi.AllPrograms)
                {
                    // Separate handlers per side let each event know its instrument without
                    // searching by sender.
                    if (hi.Side == HearingInstrumentSide.Left)
                    {
                        p.PropertyChanged += ProgramPropertyChangedLeft;

                        p.DefaultFeatureValuesChanged += ProgramFeatureValueChangedLeft;
                        p.CurrentFeatureValuesChanged += ProgramFeatureValueChangedLeft;
                    }
                    else
                    {
                        p.PropertyChanged += ProgramPropertyChangedRight;

                        p.DefaultFeatureValuesChanged += ProgramFeatureValueChangedRight;
                        p.CurrentFeatureValuesChanged += ProgramFeatureValueChangedRight;
                    }
                }
            }

            // Update the old system configuration
            oldHearingSystemConfiguration = GetHearingSystemConfiguration();
        }

        /// <summary>
        /// Constructor used by deserialization.
        /// </summary>
        [JsonConstructor]
        public HearingSystem(int dummy)
        {
            dummy = dummy;
        }

        #region IHearingSystem Events
        public event HearingSystemConfigurationChanged? HearingSystemConfigurationChanged;
        public event HearingSystemFittingChanged? HearingSystemFittingChanged;
        #endregion

        #region IHearingSystem Properties
        /// <summary>
        /// Gets or sets the owner of this object.
        /// </summary>
        [JsonIgnore]
        internal HearingModel? OwnerHM { get; set; }

        /// <summary>
        /// Gets the left and right hearing instruments
        /// </summary>
        [JsonIgnore]
        public IReadOnlyList<IHearingInstrument> HearingInstruments
        {
            get
            {
                List<IHearingInstrument> hearingInstruments = new List<IHearingInstrument>();
                hearingInstruments.Add(HILeft);
                hearingInstruments.Add(HIRight);
                return hearingInstruments;
            }
        }

        /// <summary>
        /// Gives the left hearing instrument
        /// </summary>
        [JsonIgnore]
        public IHearingInstrument HILeft
        {
            get
            {
                return hiLeft;
            }
        }

        /// <summary>
        /// Gives the Right hearing instrument
        /// </summary>
        [JsonIgnore]
        public IHearingInstrument HIRight
        {
            get
            {
                return hiRight;
            }
        }

        /// <summary>
        /// Returns whether the current configuration of the hearing system is bimodal or not.
        /// The configuration is bimodal if the strong buds is paired with a CI in CI only mode.
        /// </summary>
        [JsonIgnore]
        public bool HearingSystemConfigurationIsBimodal
        {
            get
            {
                // Bimodal means a monaural setup whose single side has a bimodally paired device
                // UUID. A binaural setup is never bimodal.
                HearingSystemConfiguration configuration = this.GetHearingSystemConfiguration();

                if (configuration == HearingSystemConfiguration.MonauralLeft && !String.IsNullOrEmpty(((HearingInstrument)this.HILeft).BimodallyPairedDeviceUUID!))
                {
                    return true;
                }

                if (configuration == HearingSystemConfiguration.MonauralRight && !String.IsNullOrEmpty(((HearingInstrument)this.HIRight).BimodallyPairedDeviceUUID!))
                {
                    return true;
                }

                return false;
            }
        }
        #endregion

        #region IHearingSystem Methods
        /// <summary>
        /// Get the side / configuration of the current hearing instrument configuration
        /// </summary>
        public HearingSystemConfiguration GetHearingSystemConfiguration()
        {
            // Examine the current configuration
            if (HILeft.IsInUse && HIRight.IsInUse)
            {
                return HearingSystemConfiguration.Binaural;
            }
            else if (HILeft.IsInUse)
            {
                return HearingSystemConfiguration.MonauralLeft;
            }
            else if (HIRight.IsInUse)
            {
                return HearingSystemConfiguration.MonauralRight;
            }

            return HearingSystemConfiguration.None;
        }

        /// <summary>
        /// Get the possibly stored hearing instrument configuration UUID's
        /// </summary>
        internal List<string> GetHearingSystemConfigurationUUIDs()
        {
            List<string> hearingInstrumentUUIDs = new List<string>();

            // Read the paired hearing instruments
            var lockInLeftInstrument = this.persistenceManager.LockInLeftInstrument();
            // Empty values and the fixed placeholder UUID are left out, so the list holds zero,
            // one or two entries, left first.
            if (lockInLeftInstrument != "" && lockInLeftInstrument != "12345678-1234-1234-1234-FFFFFFFFFFFF")
            {
                hearingInstrumentUUIDs.Add(lockInLeftInstrument);
            }
            var lockInRightInstrument = this.persistenceManager.LockInRightInstrument();
            if (lockInRightInstrument != "" && lockInRightInstrument != "12345678-1234-1234-1234-FFFFFFFFFFFF")
            {
                hearingInstrumentUUIDs.Add(lockInRightInstrument);
            }

            return hearingInstrumentUUIDs;
        }

        /// <summary>
        /// Forget the possibly stored Hearing System's configuration but don't forget the last side that was used.
        /// </summary>
        public void ForgetHearingSystemConfiguration()
        {
            if (!IsDemoMode())
            {
                // Clear LockInLeftInstrument and LockInRightInstrument in the settings
                this.persistenceManager.ClearLockInInstruments();

                // Reset the active paired hearing instruments
                foreach (IHearingInstrument hearingInstrument in HearingInstruments)
                {
                    ((HearingInstrument)hearingInstrument).Reset();
                }

                // Raise the event that the Hearing System Configuration has changed
                if (this.oldHearingSystemConfiguration != HearingSystemConfiguration.None)
                {
                    oldHearingSystemConfiguration = HearingSystemConfiguration.None;
                    HearingSystemConfigurationChanged?.Invoke(HearingSystemConfiguration.None);
                }
            }
        }

        /// <summary>
        /// Get the hearing instrument for a specific side
        /// </summary>
        /// <param name="side">Specify a HearingInstrumentSide.Left or a HearingInstrumentSide.Right</param>
        /// <returns>The requested hearing instrument</returns>
        public IHearingInstrument GetHearingInstrumentForSide(HearingInstrumentSide side)
        {
            return side == HearingInstrumentSide.Left ? hiLeft : hiRight;
        }

        /// <summary>
        /// Get the hearing instrument for a specific HIID.
        /// </summary>
        /// <param name="hiid">Hearing instrument id in MSB first format</param>
        /// <returns>The requested hearing instrument</returns>
        public IHearingInstrument? GetHearingInstrumentWithHIID(byte[] hiid)
        {
            // An HIID must be exactly 20 bytes, and anything else throws. Returns null when no
            // side matches.
            if (hiid is null || hiid.Length != HearingGlobals.HIIDLength)
            {
                throw new ArgumentException();
            }

            return HearingInstruments.FirstOrDefault(hi => HearingInstrumentInfo.CompareHIIDs(hi.Info.HIID, hiid));
        }

        /// <summary>
        /// Gives the boolean whether Any hearing instrument is paired.
        /// </summary>
        /// <returns>Returns true if Any is paired. Returns false if none are paired.</returns>
        public bool AnyPairedHearingInstruments()
        {
            foreach (IHearingInstrument hi in HearingInstruments)
            {
                if (hi.State != HearingInstrumentState.NotUsed)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gives the boolean whether Any hearing instrument is connecting.
        /// </summary>
        /// <returns>Returns true if Any hearing instrument is connecting. Returns false if none are connecting.</returns>
        public bool AnyConnectingHearingInstruments()
        {
            foreach (IHearingInstrument hi in HearingInstruments)
            {
                if (hi.State == HearingInstrumentState.Connecting)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gives the boolean whether any hearing instrument is connected
        /// </summary>
        /// <returns>Returns true if Any hearing instruemnt is connected. Returns false if none are connected.</returns>
        public bool AnyConnectedHearingInstruments()
        {
            return HearingInstruments.Any(hi => hi.State == HearingInstrumentState.Connected);
        }

        /// <summary>
        /// Get the hearing instrument batteries are charging boolean
        /// </summary>
        /// <returns>Returns true if all hearing instruments support charging and are charging. Returns false otherwise.</returns>
        public bool IsHIsCharging()
        {
            // Needs both sides to charge, so a system with a non-rechargeable or unused side never
            // counts as charging.
            return HearingInstruments.All(hi => hi.BatteryChargingSupported && hi.BatteryChargerState == HIBatteryChargerState.Charging);
        }

        /// <summary>
        /// Checks whether the hearing system is paired with both HIs and fully connected to at least one.
        /// </summary>
        /// <returns>Returns true if at least 1 HI is connected and both HIs are paired.</returns>
        public bool HearingSystemFullyConnected()
        {
            var config = this.GetHearingSystemConfiguration();
            if (config == HearingSystemConfiguration.None)
            {
                return false;
            }
            else if (config == HearingSystemConfiguration.Binaural)
            {
                // In case of binaural both instruments must be connected
                return HearingInstruments.All(hi => hi.State == HearingInstrumentState.Connected);
            }
            else if (config == HearingSystemConfiguration.MonauralLeft)
            {
                return hiLeft.State == HearingInstrumentState.Connected && hiRight.State == HearingInstrumentState.NotUsed;
            }
            else
            {
                return hiLeft.State == HearingInstrumentState.NotUsed && hiRight.State == HearingInstrumentState.Connected;
            }
        }

        /// <summary>
        /// Gives the first available paired hearing instrument.
        /// </summary>
        /// <returns>Returns null, HILeft or HIRight.</returns>
        public IHearingInstrument GetPairedHearingInstrument()
        {
            return HearingInstruments.FirstOrDefault(hi => hi.State != HearingInstrumentState.NotUsed);
        }

        /// <summary>
        /// Gives the list of paired hearing instruments.
        /// </summary>
        /// <returns>Returns the list of paired hearing instrument.</returns>
        public IReadOnlyList<IHearingInstrument> GetPairedHearingInstruments()
        {
            return this.HearingInstruments.Where(hearingInstrument => hearingInstrument.State != HearingInstrumentState.NotUsed).ToList();
        }

        /// <summary>
        /// Gives the first available connected hearing instrument.
        /// </summary>
        /// <returns>Returns null, HILeft or HIRight.</returns>
        public IHearingInstrument GetConnectedHearingInstrument()
        {
            return HearingInstruments.FirstOrDefault(hi => hi.State == HearingInstrumentState.Connected);
        }

        /// <summary>
        /// Gives the list of connected hearing instruments.
        /// </summary>
        /// <returns>Returns the list of connected hearing instruments.</returns>
        public IReadOnlyList<IHearingInstrument> GetConnectedHearingInstruments()
        {
            return this.HearingInstruments.Where(hearingInstrument => hearingInstrument.State == HearingInstrumentState.Connected).ToList();
        }

        /// <summary>
        /// Gives the hearing instrument with the best / most useful state.
        /// </summary>
        /// <returns>Returns either HILeft or HIRight.</returns>
        public IHearingInstrument GetHearingInstrumentWithBestAvailableState()
        {
            // With both sides connected, the side not connected last is returned, which alternates
            // between calls that follow new connections.
            if (hiLeft.State == HearingInstrumentState.Connected &&
                hiRight.State == HearingInstrumentState.Connected)
            {
                // If both instruments are connected select the one we did not connect to last
                return lastConnectedSide == HearingInstrumentSide.Right ? hiLeft : hiRight;
            }

            // Otherwise the choice depends on the enum order of HearingInstrumentState. Ties go to
            // the left side.
            return hiRight.State > hiLeft.State ? hiRight : hiLeft;
        }

        /// <summary>
        /// Gets the hearing system's battery setup, indicating what kind of battery-technology is used in each side
        /// </summary>
        public HearingSystemBatterySetup GetHearingSystemBatterySetup()
        {
            // Check for battery charging in all 2 hearing instruments
            // BatteryChargingSupported are true if the hearing instrument supports battery charging.

            var batterySetup = HearingSystemBatterySetup.NoBatteries;

            foreach (IHearingInstrument hi in HearingInstruments)
            {
                var hearingInstrument = ((HearingInstrument)hi);
                if (hearingInstrument.BatteryChargingSupported)
                {
                    batterySetup |= HearingSystemBatterySetup.RechargeableOnly;
                }
                else
                {
                    batterySetup |= HearingSystemBatterySetup.NonRechargeableOnly;
                }
            }

            return batterySetup;
        }

        /// <summary>
        /// Gives whether any hearing instrument has a connected device
        /// </summary>
        /// <returns>Returns true if one or more instruments have a connected device</returns>
        public bool AnyConnectedDevices()
        {
            return HearingInstruments.Any(hi => hi.IsDeviceConnected);
        }

        /// <summary>
        /// Gets whether any connectivity issues exists
        /// </summary>
        public bool AnyConnectivityIssues()
        {
            if (AnyPairedHearingInstruments())
            {
                // Check if any instruments are not connected or connected with error
                if (!HearingInstruments.Any(hi => hi.State != HearingInstrumentState.NotUsed &&
                                                  hi.State != HearingInstrumentState.Connected))
                {
                    // All instruments are connected there is no connectivity issues
                    // Check if any container is not connected
                    return HearingInstruments.Any(hi => hi.State == HearingInstrumentState.Connected &&
                                                        hi.HasDevice &&
                                                        !hi.IsDeviceConnected);
                }
            }
            return true;
        }

        /// <summary>
        /// Gets whether any instruments batteries are empty
        /// </summary>
        public bool AnyEmptyBatteries()
        {
            // A battery level of exactly 1 counts as empty, and only on connected instruments.
            return HearingInstruments.Any(hi => hi.State == HearingInstrumentState.Connected &&
                                                hi.BatteryLevel == HearingGlobals.MinBatteryLevel);
        }

        /// <summary>
        /// Gives the possibly low boolean. 
        /// </summary>
        /// <returns>Returns true if one or more instruments have a low battery</returns>
        public bool AnyLowBatteries()
        {
            return this.GetConnectedHearingInstruments().Any(x => x != null && x.IsBatteryLevelLow);
        }

        public void SetSelectedProgramIndex(ProgramIndex programIndex, bool forceProgramChange = false)
        {
            // Set the selected program on both hearing instruments
            foreach (IHearingInstrument hi in HearingInstruments)
            {
                // Sides running an auto program keep it unless the change is forced, so the two
                // sides may end up on different programs.
                if (!hi.GetSelectedProgram().IsAutoProgram || forceProgramChange)
                {
                    hi.SelectedProgramIndex = programIndex;
                }
            }

        }

        /// <summary>
        /// Sets the programName for specific programindex
        /// </summary>
        /// <param name="programName">programName to be set</param>
        /// <param name="programIndex">programIndex where the programname should be set at</param>
        public void SetProgramName(string programName, ProgramIndex programIndex)
        {
            // Renames happen only when the system is fully connected, so both sides of a binaural
            // setup change together.
            if (HearingSystemFullyConnected())
            {
                foreach (IHearingInstrument hi in GetConnectedHearingInstruments())
                {
                    hi.GetProgramForIndex(programIndex).Name = programName;
                }
            }
        }

        /// <summary>
        /// Get whether the active program's gain info on the hearing instruments is different.
        /// - ignore if not in binaural configuration
        /// - ignore if not both hearing instruments are connected
        /// </summary>
        public bool IsGainInfoMisaligned()
        {
            // Gain info is compared only for binaural systems with both sides connected. Whether
            // it can count as different otherwise does not matter here.
            return this.GetHearingSystemConfiguration() == HearingSystemConfiguration.Binaural &&
                   this.HearingSystemFullyConnected() == true &&
                   this.hiLeft.GainInfo != this.hiRight.GainInfo;
        }

        /// <summary>
        /// Creates equal gain info pair
        /// </summary>
        private DataPair<GainInfo> CreateAlignedGainInfo(GainInfo gainInfoLeft, GainInfo gainInfoRight)
        {
            // Both results start as copies of the left side, so any field not merged below ends up
            // equal to the left value on both sides.
            DataPair<GainInfo> gainInfos = new DataPair<GainInfo>(gainInfoLeft.Clone(), gainInfoLeft.Clone());

            gainInfos.Left.Bass = gainInfos.Right.Bass = Math.Min(gainInfoLeft.Bass, gainInfoRight.Bass);
            // Middle is merged only when both sides support it. Otherwise it keeps the left value
            // on both sides.
            if (gainInfoLeft.MiddleSupported && gainInfoRight.MiddleSupported)
            {
                gainInfos.Left.Middle = gainInfos.Right.Middle = Math.Min(gainInfoLeft.Middle, gainInfoRight.Middle);
            }

            gainInfos.Left.Treble = gainInfos.Right.Treble = Math.Min(gainInfoLeft.Treble, gainInfoRight.Treble);

            if (gainInfoLeft.CutoffFrequencySelectorSupported && gainInfoRight.CutoffFrequencySelectorSupported)
            {
                // For selectors, the left value wins unless it is at the named frequency, in which
                // case the right value is used. The chosen value is then copied to the right side.
                if (gainInfoLeft.CutoffFrequencySelector == GainInfo.CutoffFrequencySelectorType.Freq1500Hz)
                {
                    gainInfos.Left.CutoffFrequencySelector = gainInfoRight.CutoffFrequencySelector;
                }
                gainInfos.Right.CutoffFrequencySelector = gainInfos.Left.CutoffFrequencySelector;
            }

            if (gainInfoLeft.CrossoverFrequencySelectorsSupported && gainInfoRight.CrossoverFrequencySelectorsSupported)
            {
                // Crossover Low Selector
                if (gainInfoLeft.CrossoverFrequencyLowSelector == GainInfo.CrossoverFrequencySelectorType.Freq1000Hz)
                {
                    gainInfos.Left.CrossoverFrequencyLowSelector = gainInfoRight.CrossoverFrequencyLowSelector;
                }
                gainInfos.Right.CrossoverFrequencyLowSelector = gainInfos.Left.CrossoverFrequencyLowSelector;

                // Crossover High Selector
                if (gainInfoLeft.CrossoverFrequencyHighSelector == GainInfo.CrossoverFrequencySelectorType.Freq3000Hz)
                {
                    gainInfos.Left.CrossoverFrequencyHighSelector = gainInfoRight.CrossoverFrequencyHighSelector;
                }
                gainInfos.Right.CrossoverFrequencyHighSelector = gainInfos.Left.CrossoverFrequencyHighSelector;
            }

            if (gainInfoLeft.GainHandlesSupported && gainInfoRight.GainHandlesSupported)
            {
                // Only the gain handles both sides have in common are merged. Any extra handles on
                // the longer list keep the left copy's value.
                for (var index = 0; index < Math.Min(gainInfoLeft.GainHandles.Count, gainInfoRight.GainHandles.Count); index++)
                {
                    // A left handle still at default takes the right side's handle. Otherwise the
                    // left handle is kept and mirrored to the right.
                    if (gainInfoLeft.GainHandles[index] == GainHandle.Default())
                    {
                        gainInfos.Left.SetGainHandle(index, gainInfoRight.GainHandles[index]);
                    }
                    gainInfos.Right.SetGainHandle(index, gainInfos.Left.GainHandles[index]);
                }
            }
            return gainInfos;
        }

        /// <summary>
        /// Align the active program's gain info on the hearing instruments, if they are not in sync.
        /// - ignore if not Binaural configuration
        /// - ignore if both hearing instruments are not connected.
        /// </summary>
        public void AlignGainInfo()
        {
            if (this.IsGainInfoMisaligned())
            {
                // Both sides receive the merged values through the GainInfo setter. Unlike
                // CheckGainInfoAlignment, no alignment flag is raised.
                var aligned = CreateAlignedGainInfo(this.hiLeft.GainInfo, this.hiRight.GainInfo);

                this.hiLeft.GainInfo = aligned.Left;
                this.hiRight.GainInfo = aligned.Right;
            }
        }

        /// <summary>
        /// Play a melody on one or more hearing instruments
        /// </summary>
        /// <param name="melody">Specify which melody to play</param>
        /// <param name="limitToOneSide">Limit to one side or all</param>
        public void PlayMelody(HearingInstrumentMelody melody, bool limitToOneSide)
        {
            if (melody == HearingInstrumentMelody.Idle)
            {
                return;
            }

            // With limitToOneSide, only the first connected side plays, and the left side comes
            // first. The Idle melody is ignored.
            foreach (IHearingInstrument hi in this.GetConnectedHearingInstruments())
            {
                hi.Melody = melody;

                if (limitToOneSide == true)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Creates HearingInstrumentChecker, can be used for checking if HI supports any features
        /// </summary>
        private HearingInstrumentCheckerBase CreateHearingInstrumentChecker()
        {
            // Blocks until the factory task finishes. OwnerHM must be assigned before any support
            // check is made.
            if (OwnerHM is null)
            {
                throw new InvalidOperationException("Owner hearing model must be set during initialisation of hearing system");
            }

            var task = OwnerHM.HearingInstrumentCheckerFactory.CreateInstance();
            task.Wait();
            return task.Result;
        }

        internal bool IsSoundEnhancerSupported()
        {
            // If there is no hearing instrument configuration the sound enhancer is definitely not supported.
            if (GetHearingSystemConfiguration() == HearingSystemConfiguration.None)
            {
                return false;
            }

            // Check if all paired hearing instruments support sound enhancer
            return GetPairedHearingInstruments().All(hearingInstrument =>
            {
                var checker = CreateHearingInstrumentChecker();
                checker.HearingInstrumentInfo = hearingInstrument.Info;
                return checker.IsSoundEnhancerSupported();
            });
        }

        internal bool IsTinnitusManagerSupported()
        {
            // If there is no hearing instrument configuration the tinnitus manager is definitely not supported.
            if (GetHearingSystemConfiguration() == HearingSystemConfiguration.None)
            {
                return false;
            }

            // Check if all paired hearing instruments support tinnitus manager
            return GetPairedHearingInstruments().All(hearingInstrument =>
            {
                var checker = CreateHearingInstrumentChecker();
                checker.HearingInstrumentInfo = hearingInstrument.Info;
                return checker.IsTinnitusManagerSupported();
            });
        }

        /// <summary>
        /// Gives boolean whether both HI:s fitted programs for specific program has different default feature values for given feature.
        /// </summary>
        /// <returns>True if default values for different HI:s fitted programs are different. False otherwise.</returns>
        internal bool DifferentDefaultFeatureValuesForFeature(ProgramIndex programIndex, string featureName)
        {
            if (this.GetHearingSystemConfiguration() == HearingSystemConfiguration.Binaural)
            {
                var programLeft = this.hiLeft.GetProgramForIndex(programIndex) as Program;
                var programRight = this.hiRight.GetProgramForIndex(programIndex) as Program;

                var standardFeaturesDefaultLeft = programLeft!.DefaultStandardFeatures;
                var standardFeaturesDefaultRight = programRight!.DefaultStandardFeatures;
                var standardFeaturesLeft = programLeft.StandardFeatures;
                var standardFeaturesRight = programRight.StandardFeatures;

                if (standardFeaturesDefaultLeft != null &&
                    standardFeaturesDefaultRight != null &&
                    standardFeaturesLeft != null &&
                    standardFeaturesRight != null)
                {
                    // The unified name is looked up under its base feature name, because
                    // descriptors are kept under "Tsg.NaturalSound".
                    if (featureName == "Tsg.NaturalSound.Unified")
                        featureName = "Tsg.NaturalSound";

                    var featureDescriptorLeft = programLeft.LookupFeatureDescriptor(featureName);
                    var featureDescriptorRight = programRight.LookupFeatureDescriptor(featureName);

                    if (featureDescriptorLeft == null && featureDescriptorRight == null)
                    {
                        // This does not support the given feature, and thus it has no different default feature values for given feature.
                        return false;
                    }

                    // For sound enhancer features, support on one side only counts as a
                    // difference. For tinnitus manager features, support on one side only counts
                    // as no difference. After these two checks, each descriptor is assumed to be
                    // present.
                    if (AdvancedFeaturesGlobals.FeatureNamesSoundEnhancer.Contains(featureName))
                    {
                        // If either one has this feature as a sound enhancer, and the other one doesn't, they should be treated as having different default feature values for given feature.
                        if (featureDescriptorLeft == null ||
                            featureDescriptorRight == null)
                        {
                            // Either one has this feature as a sound enhancer, and the other one doesn't. 
                            return true;
                        }
                    }

                    if (AdvancedFeaturesGlobals.FeatureNamesTinnitusManager.Contains(featureName))
                    {
                        // If either one does not support this feature as a tinnitus manager, they should be treated as having the same default feature values for given feature.
                        if (featureDescriptorLeft == null ||
                            featureDescriptorRight == null)
                        {
                            return false;
                        }
                    }

                    var standardFeatureValueDefaultLeft = standardFeaturesDefaultLeft[featureDescriptorLeft.IndexInStandardFeatures];
                    var standardFeatureValueDefaultRight = standardFeaturesDefaultRight[featureDescriptorRight.IndexInStandardFeatures];
                    var standardFeatureValueLeft = standardFeaturesLeft[featureDescriptorLeft.IndexInStandardFeatures];
                    var standardFeatureValueRight = standardFeaturesRight[featureDescriptorRight.IndexInStandardFeatures];

                    // Sanity-check of the standard features (for feature index bounds, etc.):
                    // NB! keep in mind feature values that are not supported are set to '0xFF' (not a command identifier), so we should NOT filter those out already at this point, because this is relevant information for the caller.
                    if (standardFeatureValueDefaultLeft is not 0xFF &&
                        standardFeatureValueDefaultRight is not 0xFF &&
                        standardFeatureValueLeft is not 0xFF &&
                        standardFeatureValueRight is not 0xFF)
                    {
                        // Here the sides compare value names reduced to the unified naming, not
                        // raw command ids, because the same unified setting may use different ids
                        // on each side.
                        if (featureName is "Tsg.NaturalSound")
                        {
                            // Standard Features Natural Sound value for the left hi could be either NaturalSound On or UnwovenMusic,
                            // and for the right hi the opposite, so we compare the unified nomenclature NaturalSound On/Off
                            var valueDefaultLeftName = featureDescriptorLeft.GetNameForFeatureValueWithCommandId(standardFeatureValueDefaultLeft);
                            var valueDefaultRightName = featureDescriptorRight.GetNameForFeatureValueWithCommandId(standardFeatureValueDefaultRight);
                            var valueDefaultUnifiedLeftName = AdvancedFeaturesGlobals.DeriveNatucyveZosUnifiedFeatureValueNameFromNatucyveZosFeatureValueName(valueDefaultLeftName);
                            var valueDefaultUnifiedRightName = AdvancedFeaturesGlobals.DeriveNatucyveZosUnifiedFeatureValueNameFromNatucyveZosFeatureValueName(valueDefaultRightName);
                            if (valueDefaultUnifiedLeftName != valueDefaultUnifiedRightName)
                            {
                                return true;
                            }
                        }
                        else if (standardFeatureValueDefaultLeft != standardFeatureValueDefaultRight)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public bool AnyEnabledFeaturesForStdFeaturesPrograms()
        {
            return this.AnyStdFeaturesPrograms(p => p.AnyEnabledFeatures());
        }

        public bool AnyEnabledSoundEnhancerFeaturesForStdFeaturesPrograms()
        {
            return this.AnyStdFeaturesPrograms(p => p.AnyEnabledSoundEnhancerFeatures());
        }

        public bool AnyEnabledHighLevelSoundEnhancerFeaturesForStdFeaturesPrograms()
        {
            return this.AnyStdFeaturesPrograms(p => p.AnyEnabledHighLevelSoundEnhancerFeatures());
        }

        public bool AnyEnabledTinnitusManagerFeaturesForStdFeaturesPrograms()
        {
            return this.AnyStdFeaturesPrograms(p => p.AnyEnabledTinnitusManagerFeatures());
        }

        public bool AnyEnabledHighLevelTinnitusManagerFeaturesForStdFeaturesPrograms()
        {
            return this.AnyStdFeaturesPrograms(p => p.AnyEnabledHighLevelTinnitusManagerFeatures());
        }

        public bool IsFeatureEnabledForAnyStdFeaturesPrograms(string featureName)
        {
            return this.AnyStdFeaturesPrograms(p => p.GetFeatureDescriptorForFeatureWithName(featureName) != null);
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Exactly the first 11 programs are renamed. Both lists must have at least 11 entries, or
        /// the indexer throws. A name from the demo delegate overrides the passed list entry, and
        /// names are used only where the delegate returns null.
        /// </summary>
        private void ApplyProgramNames(IReadOnlyList<IProgram> programs, IList<string> names)
        {
            // We should have at least the same number of defaultNames as Programs.AllPrograms
            for (var index = 0; index < HearingGlobals.NbOfHearingInstrumentPrograms; index++)
            {
                var program = programs[index];

                string? demoName = null;
                if (HearingModel.GetDemoModeProgramNameDeleg() != null)
                {
                    demoName = HearingModel.GetDemoModeProgramNameDeleg()!.Invoke((int)program.UnifiedEnvironmentId, program.AccessoryType);
                }

                program.Name = demoName ?? names[index];
            }
        }

        /// <summary>
        /// Creates the left or right hearing instrument from settings if available
        /// </summary>
        /// <param name="side">Specify which side the hearing instrument is</param>
        /// <param name="demoMode">True if in demo mode</param>
        /// <returns>Reloaded or new hearing instrument used in the hearing system</returns>
        private HearingInstrument CreateHearingInstrument(HearingInstrumentSide side, bool demoMode)
        {
            HearingInstrument? hearingInstrument = null;
            string uuid;
            if (demoMode)
            {
                // When in demo mode the hearing instrument always has the same uuid
                uuid = side == HearingInstrumentSide.Left ? "12345678-1234-1234-1234-000000000000" : "12345678-1234-1234-1234-111111111111";
            }
            else
            {
                // In normal mode the last used uuid is found in the persistence (stored in LockInLeftInstrument/LockInRightInstrument)
                uuid = side == HearingInstrumentSide.Left ? this.persistenceManager.LockInLeftInstrument() : this.persistenceManager.LockInRightInstrument();
            }

            // Reload the hiLeft / hiRight from settings if available
            if (!String.IsNullOrEmpty(uuid) && uuid != "12345678-1234-1234-1234-FFFFFFFFFFFF")
            {

                string? json = this.persistenceManager.GetUserSettingAsString(HearingModel.HearingInstrumentSettingName(uuid));

                if (!String.IsNullOrEmpty(json))
                {
                    try
                    {
                        // Any exception from parsing or from the sanity check is swallowed, and
                        // control falls through to creating a default instrument.
                        hearingInstrument = JsonConvert.DeserializeObject<HearingInstrument>(json);
                        if (!demoMode)
                        {
                            this.Log($"{json}");
                        }
                        // The owner must be set before SanityCheck, because the stored JSON does
                        // not carry it.
                        hearingInstrument!.OwnerHS = this;
                        if (hearingInstrument.SanityCheck())
                        {
                            hearingInstrument.State = HearingInstrumentState.Paired;
                        }
                        else
                        {
                            hearingInstrument = null;
                        }
                    }
#pragma warning disable CA1031
                    catch (Exception)
                    {
                        // Do nothing here, a new hearing instrument will be created below
                    }
#pragma warning restore CA1031
                }
            }

            // If no hearing instrument is created from settings create a default hearing instrument
            if (hearingInstrument is null)
            {
                // Create the hearing instrument (and assign the hearing system to it)
                hearingInstrument = new HearingInstrument(side) { OwnerHS = this };

                // In demo mode attach the hearing instrument to the demo platform
                if (demoMode == true)
                {
                    var dbinding = new HIPlatformBindingDemo(demoModeConfigurationJSON);
                    dbinding.AttachHearingInstrumentToHIPlatform(hearingInstrument, null, false, null, null).Wait();
                    // The UUID is set after attaching to the demo platform, so the attach step
                    // cannot overwrite the fixed demo UUIDs that IsDemoMode compares.
                    hearingInstrument.UUID = side == HearingInstrumentSide.Left ? "12345678-1234-1234-1234-000000000000" : "12345678-1234-1234-1234-111111111111";
                }
            }

            // Set the initial hearing instrument states (demo mode only)
            if (demoMode)
            {
                // Demo instruments always start connected, with fixed signal strength, battery
                // level and charger state. The gain info is reset to default for the instrument's
                // info.
                hearingInstrument.State = HearingInstrumentState.Connected;
                hearingInstrument.SetRSSI(HearingGlobals.RSSIFullSignalInDb); // Signal seems to be near
                hearingInstrument.BatteryLevel = HearingGlobals.MaxBatteryLevel;
                hearingInstrument.BatteryChargerState = HIBatteryChargerState.NotCharging;  // While in demo mode battery charging shouldn't be active.
                hearingInstrument.MixInState = HIMixInState.NoMixIn;
                hearingInstrument.IsStreamingAudio = false;
                if (hearingInstrument.GetSelectedProgram().IsStreamingProgram)
                {
                    hearingInstrument.IsDeviceConnected = true;
                }
                hearingInstrument.GainInfo = GainInfo.Default(hearingInstrument.Info);
            }

            // Update the program names in demo mode
            if (demoMode)
            {
                // The demo configuration is parsed again for each side. Program names come from
                // its descriptor list and must hold at least 11 names.
                var configuration = DemoModeConfiguration.LoadDemoModeConfiguration(demoModeConfigurationJSON);
                var defaultNames = configuration.DemoHearingInstrumentDescriptor.DemoProgramDescriptors.Select(p => p.Name).ToList();
                this.ApplyProgramNames(hearingInstrument.AllPrograms, defaultNames);
            }

            return hearingInstrument!;
        }

        /// <summary>
        /// Demo mode is not stored. It is inferred from both instruments holding the two fixed demo
        /// UUIDs, so changing either UUID turns demo behavior off.
        /// </summary>
        private bool IsDemoMode()
        {
            return hiLeft.UUID == "12345678-1234-1234-1234-000000000000" && hiRight.UUID == "12345678-1234-1234-1234-111111111111";
        }

        /// <summary>
        /// Stores the whole instrument as JSON under its UUID whenever a serialized property of the
        /// sender changes. Reflection results are cached by type name plus property name, so each
        /// ignored pair is looked up only once.
        /// </summary>
        private void HandlePropertyChanged(IHearingInstrument hearingInstrument, object? sender, PropertyChangedEventArgs e)
        {
            // The cache holds only pairs that never lead to a save, so a hit can skip reflection
            // entirely.
            if(this.ignoredPropertiesCache!.Contains(string.Concat(sender!.GetType(),e!.PropertyName)))
            {
                return;
            }

            // Get property
            PropertyInfo? propertyInfo = sender.GetType().GetRuntimeProperty(e.PropertyName!);

            // IsBatchUpdating carries JsonIgnore or is otherwise not serialized, but it is let
            // through on purpose. When a batch ends and the flag turns false, that change triggers
            // the single save for the whole batch.
            if (propertyInfo is not null &&
                (e.PropertyName == nameof(HearingInstrument.IsBatchUpdating) || (propertyInfo.GetCustomAttribute(typeof(JsonIgnoreAttribute)) == null)))
            {
                // While a batch update is running, each single change is skipped, so the
                // instrument is written once and not after every property.
                if (!hearingInstrument.IsBatchUpdating)
                {
                    var json = JsonConvert.SerializeObject(hearingInstrument);
                    this.Log($"{json}");
                    this.persistenceManager!.SetUserSetting(HearingModel.HearingInstrumentSettingName(hearingInstrument.UUID), json);
                }
            }
            else
            {
                // Properties that are not found, or that carry JsonIgnore, are remembered so later
                // changes to them return at the top of this method.
                this.ignoredPropertiesCache.Add(string.Concat(sender!.GetType(), e!.PropertyName));
            }

        }

        /// <summary>
        /// Checks the current hearing system configuration for any warnings which the user should be notified about.
        /// </summary>
        private void CheckHearingSystemConfiguration()
        {
            // Check sanity of the hearing instruments basic in the hearing system configuration
            // - report if some basic attribute not are equal between left and right hearing instrument

            if (this.OwnerHM is null)
            {
                // No logger attached
                return;
            }

            // Warnings are reported only when the debug setting is on, and at most once until a
            // new configuration resets the flag. Checks stop at the first finding.
            if (!this.persistenceManager!.GetUserSettingAsBool("settings.debug.mode"))
            {
                // In debug mode only
                return;
            }

            if (this.warningIssuedForHearingSystemConfiguration == true)
            {
                // Only report same issue one time
                return;
            }

            // Can happen with old hearing instruments being used with new apps
            if (this.GetPairedHearingInstruments().Any(hi => hi.LastFittedId == 0))
            {
                this.OwnerHM.LogMessage("Suspicious Hearing System", "Hearing instrument with last fitted id 0 found in current hearing system configuration");
                this.warningIssuedForHearingSystemConfiguration = true;
                return;
            }

            // Not applicable for this configuration
            if (HearingSystemConfiguration.Binaural != this.GetHearingSystemConfiguration())
            {
                return;
            }

            if (this.hiLeft.LastFittedId != this.hiRight.LastFittedId)
            {
                this.OwnerHM.LogMessage("Suspicious Hearing System", "Hearing instruments with different last fitted ids found in current binaural hearing system configuration");
                this.warningIssuedForHearingSystemConfiguration = true;
                return;
            }

            if (this.hiLeft.NbOfFittedManualPrograms != this.hiRight.NbOfFittedManualPrograms)
            {
                this.OwnerHM.LogMessage("Suspicious Hearing System", "Hearing instruments with different number of fitted programs found in current binaural hearing system configuration");
                this.warningIssuedForHearingSystemConfiguration = true;
                return;
            }
        }

        /// <summary>
        /// Reacts to instrument state changes first, then hands every property change on for
        /// persistence. The order of the blocks below matters: the last connected side is recorded
        /// before any event is raised.
        /// </summary>
        private void HearingInstrumentPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            var hearingInstrument = sender as HearingInstrument;

            // Handles changes in the state of the hearing instruments
            if (e.PropertyName == PropertyUtility.GetPropertyName(() => hearingInstrument!.State))
            {
                // Keep track of the last hearing instrument side that was connected to
                if (hearingInstrument!.State == HearingInstrumentState.Connected)
                {
                    lastConnectedSide = hearingInstrument.Side;
                }

                // Demo mode must show the HS configuration
                if (IsDemoMode())
                {
                    HearingSystemConfiguration configuration = GetHearingSystemConfiguration();
                    if (oldHearingSystemConfiguration != configuration)
                    {
                        oldHearingSystemConfiguration = configuration;
                        if (HearingSystemConfigurationChanged != null)
                        {
                            // The hearing system configuration have changed
                            HearingSystemConfigurationChanged(configuration);
                        }
                    }
                }

                // Check if the instrument is replace by another instrument replacing it
                string uuid = hearingInstrument.Side == HearingInstrumentSide.Left ? this.persistenceManager.LockInLeftInstrument() : persistenceManager.LockInRightInstrument();
                // A connecting instrument whose UUID differs from the locked-in UUID for its side
                // is treated as a replacement. In that case the other side is reset only if it is
                // merely paired, never if it is connecting or connected.
                if (!IsDemoMode() &&
                    hearingInstrument.State == HearingInstrumentState.Connecting &&
                    hearingInstrument.UUID != uuid)
                {
                    // Reset the hearing instrument on the opposite side
                    HearingInstrument hr = hearingInstrument.Side == HearingInstrumentSide.Left ? hiRight : hiLeft;
                    if (hr.State == HearingInstrumentState.Paired)
                    {
                        hr.Reset();
                    }

                    // Raise the event that the Hearing System Configuration has changed
                    if (oldHearingSystemConfiguration != HearingSystemConfiguration.None)
                    {
                        oldHearingSystemConfiguration = HearingSystemConfiguration.None;
                        HearingSystemConfigurationChanged?.Invoke(HearingSystemConfiguration.None);
                    }
                }

                // --------------- TIME CONSUMING CODE ---------------
                // Tuning time consuming code has to be done after "Connecting"
                // State Transition into "Connected".
                if (!IsDemoMode() &&
                    hearingInstrument.State == HearingInstrumentState.Connected)
                {

                    // The configuration and fitting events are sent only once the expected set of
                    // instruments is connected. An instrument with a non-empty OtherId waits until
                    // both sides are connected and each has an OtherId. An instrument with an
                    // empty OtherId expects to be alone, so the count must be exactly 1.
                    var oneHIConnectingToOne = true;

                    // one instrument in configuration, right?
                    var connectedHearingInstruments = this.GetConnectedHearingInstruments();
                    var idString = hearingInstrument.Info.OtherId;

                    if (idString != "")
                    {
                        oneHIConnectingToOne &= connectedHearingInstruments.Count == 2 && !connectedHearingInstruments.Any(hi => hi.Info.OtherId == "");
                    }
                    else
                    {
                        oneHIConnectingToOne &= connectedHearingInstruments.Count == 1;
                    }

                    if (oneHIConnectingToOne)
                    {

                        // If this is a new hearing system configuration, raise the "hearing instrument configuration have changed" event
                        HearingSystemConfiguration configuration = GetHearingSystemConfiguration();
                        // A new configuration resets the once-only warning and clears pending
                        // fitting flags. The configuration event already implies a new fitting, so
                        // no separate fitting event is raised for it.
                        if (oldHearingSystemConfiguration != configuration)
                        {
                            oldHearingSystemConfiguration = configuration;
                            warningIssuedForHearingSystemConfiguration = false;

                            // The hearing system configuration have changed
                            HearingSystemConfigurationChanged?.Invoke(configuration);

                            foreach (IHearingInstrument hi in GetConnectedHearingInstruments())
                            {
                                ((HearingInstrument)hi).FittingChanged = false;
                            }
                        }
                        else
                        {
                            // For an unchanged configuration, one fitting event is raised even if
                            // both sides had their flag set. Every flag is cleared either way.
                            var wasChanged = false;

                            foreach(HearingInstrument hi in GetConnectedHearingInstruments())
                            {
                                if (hi.FittingChanged)
                                {
                                    wasChanged = true;
                                    hi.FittingChanged = false;
                                }
                            }

                            if (wasChanged && this.HearingSystemFittingChanged != null)
                            {
                                // The hearing system fitting have changed
                                HearingSystemFittingChanged();
                            }
                        }
                    }

                    // Check the gain info alignment
                    this.CheckGainInfoAlignment();

                    // Check the standard features alignment
                    this.CheckStandardFeaturesAlignment();

                    // Check sanity of the hearing system configuration
                    if (oneHIConnectingToOne)
                    {
                        this.CheckHearingSystemConfiguration();
                    }

                    // Re-apply std features when P5 in paired state
                    if (hearingInstrument.Info.IsP5)
                    {
                        ((Program)hearingInstrument.GetSelectedProgram()).ReapplyStandardFeatures();
                    }
                }
                // --------------- TIME CONSUMING CODE ---------------
            }

            HandlePropertyChanged(hearingInstrument!, sender, e);
        }

        /// <summary>
        /// Called when program change has completed on instrument side and before DAI alignment has taken place
        /// </summary>
        private void OnProgramChangeCompleted()
        {
            if (!hiLeft.OngoingProgramChange && !hiRight.OngoingProgramChange)
            {
                // very time consuming code
                CheckGainInfoAlignment();
                CheckStandardFeaturesAlignment();

                foreach (IHearingInstrument hi in GetConnectedHearingInstruments())
                {
                    // Re-apply std features when P5 in paired state
                    if (hi.Info.IsP5)
                    {
                        ((Program)hi.GetSelectedProgram()).ReapplyStandardFeatures();
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the Auto DAI manual flag in step across both sides. This only happens outside demo
        /// mode, and only while this side is connecting or connected and has a fitting change
        /// pending.
        /// </summary>
        private void ProgramPropertyChanged(HearingInstrument hearingInstrument, object? sender, PropertyChangedEventArgs e)
        {
            var program = sender as Program;

            // AutoDAI Manual Alignment only on Real Platform
            if (e.PropertyName == PropertyUtility.GetPropertyName(() => program!.IsAutoDAIManualProgram) &&
                !IsDemoMode())
            {
                if (hearingInstrument.State == HearingInstrumentState.Connecting ||
                    hearingInstrument.State == HearingInstrumentState.Connected)
                {
                    if (hearingInstrument.FittingChanged && program!.IsAutoDAIManualProgram && !aligningIsAutoDAIManualProgram)
                    {
                        HearingInstrument hi = hearingInstrument.Side == HearingInstrumentSide.Left ? hiRight : hiLeft;
                        if (hi.State != HearingInstrumentState.NotUsed)
                        {
                            // If the current program is Auto DAI enabled on the hearing instrument we just changes
                            // also enable Auto DAI on the same program for the other hearing instrument
                            Program program2 = (Program)hi.AllPrograms[(int)program.Index];
                            // Only a fitted program whose unified environment id is 9 spreads its
                            // Auto DAI flag to the other side. Other programs still clear the
                            // fitting flag and report below.
                            if (program.IsFitted &&
                                program.UnifiedEnvironmentId == 9)
                            {
                                // Setting the flag on the other program raises this same handler
                                // for the other side. While this guard is set, that nested call
                                // skips alignment instead of echoing the change back.
                                aligningIsAutoDAIManualProgram = true;
                                if (!program2.IsAutoDAIManualProgram)
                                {
                                    program2.IsAutoDAIManualProgram = true;
                                    // The other side's fitting flag is cleared only once this side
                                    // is fully connected. During connecting, the flag stays set so
                                    // the connected transition can still report it.
                                    if (hearingInstrument.State == HearingInstrumentState.Connected)
                                    {
                                        hi.FittingChanged = false;
                                    }
                                }
                                aligningIsAutoDAIManualProgram = false;
                            }
                        }
                        // The fitting change is reported as soon as this side is connected, and
                        // the flag is cleared so the state handler does not report the same change
                        // again.
                        if (hearingInstrument.State == HearingInstrumentState.Connected)
                        {
                            hearingInstrument.FittingChanged = false;
                            HearingSystemFittingChanged?.Invoke();
                        }
                    }
                }
            }

            // Persistence runs for every program property change, including the alignment case
            // above.
            HandlePropertyChanged(hearingInstrument, sender, e);
        }

        private void ProgramPropertyChangedLeft(object? sender, PropertyChangedEventArgs e)
        {
            ProgramPropertyChanged(hiLeft, sender, e);
        }

        private void ProgramPropertyChangedRight(object? sender, PropertyChangedEventArgs e)
        {
            ProgramPropertyChanged(hiRight, sender, e);
        }

        /// <summary>
        /// Feature value events carry no property name, so the whole instrument is saved every
        /// time, even during a batch update.
        /// </summary>
        private void ProgramFeatureValueChanged(IHearingInstrument hearingInstrument)
        {
            var json = JsonConvert.SerializeObject(hearingInstrument);
            this.persistenceManager!.SetUserSetting(HearingModel.HearingInstrumentSettingName(hearingInstrument.UUID), json);
        }

        private void ProgramFeatureValueChangedLeft()
        {
            ProgramFeatureValueChanged(hiLeft);
        }

        private void ProgramFeatureValueChangedRight()
        {
            ProgramFeatureValueChanged(hiRight);
        }

        /// <summary>
        /// Works only outside demo mode, for a binaural system with both sides connected and the
        /// same program selected on both. A side still at factory default gain takes the other
        /// side's values. When both sides differ from default and from each other, both get the
        /// merged values. When both are at default, nothing happens.
        /// </summary>
        private void CheckGainInfoAlignment()
        {
            if (!this.IsDemoMode() &&
                this.GetHearingSystemConfiguration() == HearingSystemConfiguration.Binaural &&
                this.HearingSystemFullyConnected() == true &&
                this.hiLeft.SelectedProgramIndex == this.hiRight.SelectedProgramIndex)
            {
                GainInfo gainInfoLeft = this.hiLeft.GainInfo;
                GainInfo gainInfoRight = this.hiRight.GainInfo;
                // The default is built from the left instrument's info and is used to test both
                // sides, so both are assumed to share the same default.
                GainInfo gainInfoDefault = GainInfo.Default(this.hiLeft.Info);

                // One hearing instrument has the default gain info and the other one not.
                // Copy the gain info from the other hearing instrument to the one at default
                if (gainInfoLeft == gainInfoDefault && gainInfoRight != gainInfoDefault)
                {
                    // The OngoingGainInfoAlignment flag is raised around each write so the
                    // instrument can tell an alignment from a user change. It must be lowered
                    // again after every SetGainInfo.
                    this.hiLeft.OngoingGainInfoAlignment = true;
                    this.hiLeft.SetGainInfo(gainInfoRight);
                    this.hiLeft.OngoingGainInfoAlignment = false;
                }
                else if (gainInfoLeft != gainInfoDefault && gainInfoRight == gainInfoDefault)
                {
                    this.hiRight.OngoingGainInfoAlignment = true;
                    this.hiRight.SetGainInfo(gainInfoLeft);
                    this.hiRight.OngoingGainInfoAlignment = false;
                }
                else if (gainInfoLeft != gainInfoDefault && gainInfoRight != gainInfoDefault)
                {
                    if (this.IsGainInfoMisaligned())
                    {
                        DataPair<GainInfo> gainInfos = this.CreateAlignedGainInfo(gainInfoLeft, gainInfoRight);

                        this.hiLeft.OngoingGainInfoAlignment = true;
                        this.hiLeft.SetGainInfo(gainInfos.Left);
                        this.hiLeft.OngoingGainInfoAlignment = false;

                        this.hiRight.OngoingGainInfoAlignment = true;
                        this.hiRight.SetGainInfo(gainInfos.Right);
                        this.hiRight.OngoingGainInfoAlignment = false;
                    }
                }
            }
        }

        /// <summary>
        /// Only low-level sound enhancer and high-level tinnitus manager names are aligned. Other
        /// feature groups keep their own values per side.
        /// </summary>
        private static List<string> CreateFeatureNamesAll()
        {
            var featureNamesAll = new List<string>();
            foreach (var feature in AdvancedFeaturesGlobals.FeatureNamesLowLevelSoundEnhancer)
            {
                featureNamesAll.Add(feature);
            }

            foreach (var feature in AdvancedFeaturesGlobals.FeatureNamesHighLevelTinnitusManager)
            {
                featureNamesAll.Add(feature);
            }

            return featureNamesAll;
        }

        /// <summary>
        /// Align the active StandardFeatures programs standard feature values on the hearing instruments, if they are not in sync.
        /// - ignore if not in binaural configuration
        /// - ignore if not both hearing instruments are connected
        /// - ignore if selected programs differ
        /// - align if current value differ from default value on one HI, but default equals current on the other hi.
        /// </summary>
        private void CheckStandardFeaturesAlignment()
        {
            if (!this.IsDemoMode() &&
                (this.GetHearingSystemConfiguration() == HearingSystemConfiguration.Binaural))
            {
                if (this.hiLeft.Info.ProductInfo.Platform != ProductInformationPlatform.Palpatine4)
                {
                    if (this.hiRight.Info.ProductInfo.Platform != ProductInformationPlatform.Palpatine4)
                    {
                        if (this.HearingSystemFullyConnected() &&
                            this.hiLeft.SelectedProgramIndex == this.hiRight.SelectedProgramIndex)
                        {
                            var programLeft = this.hiLeft.GetSelectedProgram() as Program;
                            var programRight = this.hiRight.GetSelectedProgram() as Program;

                            if (programLeft!.AnyEnabledFeatures() || programRight!.AnyEnabledFeatures())
                            {
                                var standardFeaturesLeft = programLeft.StandardFeatures;
                                var standardFeaturesRight = programRight!.StandardFeatures;
                                var standardFeaturesDefaultLeft = programLeft.DefaultStandardFeatures;
                                var standardFeaturesDefaultRight = programRight.DefaultStandardFeatures;

                                // An all-undefined feature set sized like the left side. If either
                                // side's default equals it, no alignment is done, because a
                                // default that was never read cannot be compared.
                                var standardFeaturesUndefined = StandardFeatures.Default(standardFeaturesLeft!.NbOfStandardFeatures);

                                // Default must not be undefined for any hi
                                if (standardFeaturesDefaultLeft != standardFeaturesUndefined &&
                                    standardFeaturesDefaultRight != standardFeaturesUndefined)
                                {
                                    // Only the side still sitting at its defaults is overwritten,
                                    // and only for features both sides describe. If both sides
                                    // differ from their defaults, or both sit at them, they are
                                    // left alone.
                                    if (standardFeaturesLeft == standardFeaturesDefaultLeft && standardFeaturesRight != standardFeaturesDefaultRight)
                                    {
                                        // Left is at default align to right
                                        var featureNamesAll = CreateFeatureNamesAll();
                                        foreach (var featureName in featureNamesAll)
                                        {
                                            if (programLeft.GetFeatureDescriptorForFeatureWithName(featureName) != null &&
                                                programRight.GetFeatureDescriptorForFeatureWithName(featureName) != null)
                                            {
                                                var nameRight = programRight.GetCurrentFeatureValueNameForFeatureWithName(featureName);
                                                // This flag wraps each write so the program can tell
                                                // an alignment from a user change. The false
                                                // argument to the setter is passed as is.
                                                programLeft.OngoingStandardFeaturesAlignment = true;
                                                programLeft.SetCurrentFeatureValueForFeatureWithName(featureName, nameRight, false);
                                                programLeft.OngoingStandardFeaturesAlignment = false;
                                            }
                                        }
                                    }
                                    else if (standardFeaturesLeft != standardFeaturesDefaultLeft && standardFeaturesRight == standardFeaturesDefaultRight)
                                    {
                                        // Right is at default align to left
                                        var featureNamesAll = CreateFeatureNamesAll();
                                        foreach (var featureName in featureNamesAll)
                                        {
                                            if (programLeft.GetFeatureDescriptorForFeatureWithName(featureName) != null &&
                                                programRight.GetFeatureDescriptorForFeatureWithName(featureName) != null)
                                            {
                                                var nameLeft = programLeft.GetCurrentFeatureValueNameForFeatureWithName(featureName);
                                                programRight.OngoingStandardFeaturesAlignment = true;
                                                programRight.SetCurrentFeatureValueForFeatureWithName(featureName, nameLeft, false);
                                                programRight.OngoingStandardFeaturesAlignment = false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks at fitted standard feature programs on paired sides only, and stops at the first
        /// program that matches.
        /// </summary>
        private bool AnyStdFeaturesPrograms(Func<Program, bool> predicate)
        {
            var paired_hearing_instruments = this.GetPairedHearingInstruments();
            foreach (var hi in paired_hearing_instruments)
            {
                foreach (var p in hi.StdFeaturesPrograms)
                {
                    var programs_with_std_features = (Program)p;
                    if (programs_with_std_features.IsFitted && predicate(programs_with_std_features))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// In demo-mode no events are raised when fitting is changed, so we need this method to raise the event manually.
        /// </summary>
        public void RaiseFittingChangedEvent()
        {
            if (this.IsDemoMode())
            {
                // The hearing system fitting have changed
                this.HearingSystemFittingChanged?.Invoke();
            }
        }
        #endregion
    }
}
