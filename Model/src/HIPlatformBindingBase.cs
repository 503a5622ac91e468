using System;
using System.Threading.Tasks;
using Common;
using BLE;
using BLE.HI;
using System.Linq;

namespace Model
{
	/// <summary>
	/// Base class of concretes classes of <see cref="IHIPlatformBinding"/> interface.
	/// </summary>
	public abstract class HIPlatformBindingBase : IHIPlatformBinding
	{
        /// <summary>
        /// Associated HearingInstrument instance :
        /// <para>
        /// 1) Created at bonding end in this binding class and used by managers.
        /// </para>
        /// <para>
        /// 2) Destroyed at SHUTD command received in this binding class.
        /// </para>
		/// <para>
		/// This HearingInstrument instance can be <see cref="Model.HearingInstrumentPersistable"/> instance (depending on the platform and state of the session) or <see cref="Model.HearingInstrumentVolatile"/>.
		/// </para>
        /// </summary>
		protected HearingInstrument hearingInstrument;

        /// <summary>
        /// Associated IHIPlatform instance.
        /// </summary>
        protected IHIPlatform hiPlatform;
        
        /// <summary>
        /// Property indicating if security status check is skipped.
        /// </summary>
        protected bool skipSecurityStatusCheck;

        /// <summary>
        /// If already device bimodally paired : the UUID of the other device forming the bimodal pair. Else null.
        /// </summary>
        protected string bimodallyPairedDeviceUUID;

        /// <summary>
        /// If already device bimodally paired : the OwnId of the other device forming the bimodal pair. Else null.
        /// </summary>
        protected string bimodallyPairedDeviceOwnId;

        /// <summary>
        /// If already device bimodally paired : the TrustedBondInformation of the other device forming the bimodal pair as obtained on BLE level. Else null.
        /// </summary>
        protected TrustedBondInformation? trustedBondInformation;

        /// <summary>
        /// Flag indicating we are within sequence of operations on model properties that shall not generate event to managers.
        /// </summary>
        protected bool ongoingModelUpdate;

        /// <summary>
        /// Property indicating current step in hearing instrument connecting progress sequence.
        /// </summary>
        protected int currentProgressStep;

        /// <summary>
        /// Property indicating number of steps in hearing instrument connecting progress sequence.
        /// </summary>
        protected int totalProgressSteps;

        /// <summary>
        /// Property indicating number of skipped progress steps due to hearing instrument partially fitted in EndPlug.
        /// </summary>
        protected int skippedProgressSteps;

        #region Implementation of IHIPlatformBinding
        /// <summary>
        /// Attach a newly bonded HearingInstrument to the HIPlatform instance.
        /// </summary>
        /// <param name="hearingInstrumentParam">HearingInstrument instance to use.</param>
        /// <param name="hiPlatformParam">HIPlatform instance to use.</param>
        /// <param name="skipSecurityStatusCheckParam">True = skip security status check.</param>
        /// <param name="bimodallyPairedDeviceUUIDParam">Pass non null a bimoadlly pair is in place.</param>
        /// <param name="bimodallyPairedDeviceOwnIdParam">Pass non null a bimoadlly pair is in place.</param>
        /// <param name="trustedBondInformationParam">Pass non null a bimoadlly pair is in place.</param>
        /// <returns>Task of type void.</returns>
        public abstract Task AttachHearingInstrumentToHIPlatform(IHearingInstrument hearingInstrumentParam, IHIPlatform hiPlatformParam, bool skipSecurityStatusCheckParam, string bimodallyPairedDeviceUUIDParam, string bimodallyPairedDeviceOwnIdParam, TrustedBondInformation? trustedBondInformationParam = null);

        /// <summary>
        /// De-attach the HIPlatform instance from the associated HearingInstrument (previously attached).
        /// </summary>
        public abstract void DetachHearingInstrumentFromHIPlatform(bool forget);
		#endregion

        #region Implementation of IHIPlatformBinding
        /// <summary>
        /// Associated HearingInstrument instance.
        /// </summary>
        public IHearingInstrument HearingInstrument
        {
            get
            {
                return hearingInstrument;
            }
        }
        
        /// <summary>
        /// Associated IHIPlatform instance.
        /// </summary>
        public IHIPlatform HIPlatform
        {
            get
            {
                return hiPlatform;
            }
        }
		#endregion

        #region Hearing Instrument updates
        /// <summary>
        /// Apply a new HearingInstrumentState value to the HearingInstrument instance.
        /// </summary>
        /// <param name="state">The new state.</param>
        protected void ApplyHearingInstrumentState(HearingInstrumentState state)
        {
			// The flag is raised before the setter runs so that model change events fired from
			// inside the setter can see it and stay silent; it is lowered right after, so later
			// changes made by managers or the GUI raise events again.
			ongoingModelUpdate = true;
			hearingInstrument.State = state;
			ongoingModelUpdate = false;
        }

        /// <summary>
        /// Apply a new HearingInstrument connecting progress value to the HearingInstrument instance.
        /// </summary>
        /// <param name="stepsIncrement">Number of steps to add to the current progress.</param>
        protected void ApplyHearingInstrumentConnectingProgress(int stepsIncrement)
        {
            // The increment is added before the skipped steps are deducted, so a single call can
            // both advance the progress and shrink the total.
            currentProgressStep += stepsIncrement;
				
            // Skipped steps are taken off the total in batches rather than all at once, at most 5
            // per call when 15 or more remain and 3 per call when 3 or more remain, so the
            // displayed progress does not jump. For example, with 18 skipped and a total of 40,
            // one call leaves the total at 35 and 13 skipped.
            if (skippedProgressSteps >= 15)
            {
                totalProgressSteps -= 5;
                skippedProgressSteps -= 5;
            }
            else if (skippedProgressSteps >= 3)
            {
                totalProgressSteps -= 3;
                skippedProgressSteps -= 3;
            }
            else if (skippedProgressSteps > 0)
            {
                // Fewer than 3 steps remain skipped, so they are all removed at once and the
                // skipped count drops to zero.
                totalProgressSteps -= skippedProgressSteps;
                skippedProgressSteps = 0;
            }

            // Ensure progress not > 100% in case we lost count somewhere...            
            if (currentProgressStep > totalProgressSteps)
            {
                // Clamping the step to the total keeps the ratio at or below 1.0, even when the
                // total has just been reduced below the current step.
                currentProgressStep = totalProgressSteps;
            }

			// Both operands are cast to double so the division keeps its fraction. For example, 7
			// of 20 steps gives 0.35. A total of zero gives NaN, or infinity when the step is
			// positive, because floating point division by zero does not throw.
			double progress = (double)currentProgressStep / (double)totalProgressSteps;
			
			ongoingModelUpdate = true;
			hearingInstrument.ConnectingProgress = progress;
			ongoingModelUpdate = false;
        }
        
        /// <summary>
        /// Apply a new HearingInstrument RSSI value to the HearingInstrument instance.
        /// </summary>
        /// <param name="rssi">The hearing instrument RSSI value in dBm.</param>
        protected void ApplyHearingInstrumentRSSI(int rssi)
        {
			ongoingModelUpdate = true;
			hearingInstrument.SetRSSI(rssi);
			ongoingModelUpdate = false;
        }

        /// <summary>
        /// Set the connected UUID.
        /// </summary>
        /// <param name="uuid">UUID string to set in connected device.</param>
        protected void ApplyHearingInstrumentUUID(string uuid)
        {
            ongoingModelUpdate = true;
            hearingInstrument.UUID = uuid;
            ongoingModelUpdate = false;
        }
        
        /// <summary>
        /// Apply a new HearingInstrument IsSeeded flag to the HearingInstrument instance.
        /// </summary>
        /// <param name="isSeeded">The new flag vale.</param>
        protected void ApplyHearingInstrumentIsSeeded(bool isSeeded)
        {
			ongoingModelUpdate = true;
			hearingInstrument.IsSeeded = isSeeded;
			ongoingModelUpdate = false;
        }

        /// <summary>
        /// Set the bimodally paired device UUID.
        /// <param name="bimodallyPairedDeviceUUID">null, value of std UUID</param>
        /// </summary>
        protected void ApplyHearingInstrumentBimodallyPairedDeviceUUID(string bimodallyPairedDeviceUUID)
        {
            ongoingModelUpdate = true;
            hearingInstrument.BimodallyPairedDeviceUUID = bimodallyPairedDeviceUUID;
            ongoingModelUpdate = false;
        }

        /// <summary>
        /// Set the bimodally paired device OwnId.
        /// <param name="bimodallyPairedDeviceOwnId">null, value of partner OwnId</param>
        /// </summary>
        protected void ApplyHearingInstrumentBimodallyPairedDeviceOwnId(string bimodallyPairedDeviceOwnId)
        {
            ongoingModelUpdate = true;
            hearingInstrument.BimodallyPairedDeviceOwnId = bimodallyPairedDeviceOwnId;
            ongoingModelUpdate = false;
        }

        /// <summary>
        /// Apply a new HearingInstrumentInfo to the HearingInstrument instance.
        /// </summary>
        /// <param name="info">HearingInstrumentInfo object.</param>
        protected void ApplyHearingInstrumentInfo(HearingInstrumentInfo info)
        {
			ongoingModelUpdate = true;
			hearingInstrument.Info = info;
			ongoingModelUpdate = false;
        }
        
        /// <summary>
        /// <para>Called on HearingBatteryLevel notification by HIManager.</para>
        /// <para>Apply the BatteryLevel value to the HearingInstrument object, and send a Model event if the value has changed.</para>
        /// </summary>
        /// <param name="batteryLevel">new battery level </param>
        protected void ApplyHearingInstrumentBatteryLevel(byte batteryLevel)
        {
			ongoingModelUpdate = true;
            hearingInstrument.BatteryLevel = batteryLevel;
			ongoingModelUpdate = false;
        }
        
        /// <summary>
        /// <para>Apply a new HIBatteryChargerState to the HearingInstrument instance.</para>
        /// </summary>
        /// <param name="inCharger">True = battery charger state is charging.</param>
        protected void ApplyHearingInstrumentBatteryChargerState(bool inCharger)
        {
			ongoingModelUpdate = true;
			hearingInstrument.BatteryChargerState = inCharger ? HIBatteryChargerState.Charging : HIBatteryChargerState.NotCharging;
			ongoingModelUpdate = false;
        }
        
        /// <summary>
        /// Set the LastFittedId.
        /// </summary>
        /// <param name="lastFittedId">New value of the LastFittedId.</param>
        protected void ApplyHearingInstrumentLastFittedId(UInt64 lastFittedId)
        {
			ongoingModelUpdate = true;
            hearingInstrument.LastFittedId = lastFittedId;
			ongoingModelUpdate = false;
        }
        
        /// <summary>
        /// To apply a new ProgramIndex for the requested hearing instrument.
        /// </summary>
        /// <param name="programIndex">Index of the selected program.</param>
        protected void ApplyHearingInstrumentSelectedProgramIndex(ProgramIndex programIndex)
        {
			ongoingModelUpdate = true;
            hearingInstrument.SelectedProgramIndex = programIndex;
			ongoingModelUpdate = false;
        }
        
        /// <summary>
        /// Apply new hearing instrument "default" microphone and streamer volume values.
        /// </summary>
        /// <param name="defaultMicrophoneAttenuation">Default hearing instrument master volume to apply.</param>
        /// <param name="defaultStreamerAttenuation">Default hearing instrument device volume to apply.</param> 
        protected void ApplyHearingInstrumentDefaultVolumes(byte defaultMicrophoneAttenuation, byte defaultStreamerAttenuation)
        {
			// An attenuation of 0 is always stored as muted, so the muted flag follows the value
			// and never comes from the device.
			Volume defaultMicrophoneVolume = new Volume(defaultMicrophoneAttenuation, defaultMicrophoneAttenuation == 0); //If attenuation value = 0 then muted flag is forced to true
			Volume defaultStreamerVolume = new Volume(defaultStreamerAttenuation, defaultStreamerAttenuation == 0); //If attenuation value = 0 then muted flag is forced to true 

			ongoingModelUpdate = true;
			hearingInstrument.DefaultMicrophoneVolume = defaultMicrophoneVolume;
			hearingInstrument.DefaultDeviceVolume = defaultStreamerVolume;
			ongoingModelUpdate = false;
        }

        /// <summary>
        /// <para>Apply a new hearing instrument master volume value.</para>
        /// <para>This value is persisted in the HearingInstrumentPersistable instance for specified program.</para>
        /// <para>An event is sent to the GUI if new value and current value are different.</para>
        /// </summary>
        /// <param name="attenuation">The new master volume value in the [0-255] interval (byte.MaxValue).</param>
        protected void ApplyHearingInstrumentMicrophoneVolume(byte programIndexParam, byte attenuation)
        {
            // This works the same way as ApplyHearingInstrumentDeviceVolume but writes the
            // microphone volume.
            ProgramIndex programIndex;

            // The value 0xff is reserved to mean the program selected right now, so it is resolved
            // from the instrument before use. Any other byte is cast straight to ProgramIndex
            // without a range check.
            if (programIndexParam == 0xff)    // current selected program
            {
                programIndex = hearingInstrument.SelectedProgramIndex;
            }
            else
            {
                programIndex = (ProgramIndex)programIndexParam;
            }

			// An attenuation of 0 forces the muted flag to true.
			Volume volume = new Volume(attenuation, attenuation == 0); //If attenuation value = 0 then muted flag is forced to true
			
			ongoingModelUpdate = true;
            hearingInstrument.SetMicrophoneVolumeForProgram(programIndex, volume);
			ongoingModelUpdate = false;
        }

        /// <summary>
        /// <para>Apply a new hearing instrument device volume value.</para>
        /// <para>This value is persisted in the HearingInstrumentPersistable instance for specified program.</para>
        /// <para>An event is sent to the GUI if new value and current value are different.</para>
        /// </summary>
        /// <param name="attenuation">The new device volume value in the [0-255] interval (byte.MaxValue).</param>
        protected void ApplyHearingInstrumentDeviceVolume(byte programIndexParam, byte attenuation)
        {
            ProgramIndex programIndex;

            // The value 0xff is reserved to mean the program selected right now. Any other byte is
            // cast to ProgramIndex without a range check.
            if (programIndexParam == 0xff)    // current selected program
            {
                programIndex = hearingInstrument.SelectedProgramIndex;
            }
            else
            {
                programIndex = (ProgramIndex)programIndexParam;
            }

			Volume volume = new Volume(attenuation, attenuation == 0); //If attenuation value = 0 then muted flag is forced to true

			ongoingModelUpdate = true;
            hearingInstrument.SetDeviceVolumeForProgram(programIndex, volume);
			ongoingModelUpdate = false;
        }

        /// <summary>
        /// <para>Update the HearingInstrument object IsDeviceConnected flag.</para>
        /// </summary>
        /// <param name="isConnected">value of the flag</param>
        protected void ApplyHearingInstrumentIsDeviceConnected(bool isConnected)
        {
			ongoingModelUpdate = true;
			hearingInstrument.IsDeviceConnected = isConnected;
			ongoingModelUpdate = false;
        }

        /// <summary>
        /// <para>Called on periodic streaming state request or on notification event HearingInstrumentStreamType.</para>
        /// <para>To apply a new mix-in state for requested hearing instrument.</para>
        /// </summary>
        /// <param name="streamType"><see cref="BLE.HI.StreamType"/> value</param>
        protected void ApplyHearingInstrumentMixInState(BLE.HI.StreamType streamType)
        {
            // Any stream type other than iPhone or BTBinaural is mapped to NoMixIn.
            HIMixInState mixInState = HIMixInState.NoMixIn;
            
            // Map StreamType to HIMixInState
            if (streamType == BLE.HI.StreamType.iPhoneMixIn)
            {
                mixInState = HIMixInState.iPhoneMixIn;
            }
            else if (streamType == BLE.HI.StreamType.BTBMixIn)
            {
                mixInState = HIMixInState.BTBMixIn;
            }
						
			ongoingModelUpdate = true;
			hearingInstrument.MixInState = mixInState;
			ongoingModelUpdate = false;
        }

        /// <summary>
        /// To apply a new status of audio streaming for requested hearing instrument.
        /// </summary>
        /// <param name="isStreamingAudio">true=streaming</param>
        protected void ApplyHearingInstrumentIsStreamingAudio(bool isStreamingAudio)
        {
			ongoingModelUpdate = true;
			hearingInstrument.IsStreamingAudio = isStreamingAudio;
			ongoingModelUpdate = false;
        }
        
        /// <summary>
        /// To apply a new "satisfyActivated" flag for the requested HearingInstrument.
        /// </summary>
        /// <param name="satisfyActivated">true iff "satisfy" variant of an action is activated.</param>
        protected void ApplyHearingInstrumentSatisfyActivated(bool satisfyActivated)
        {
			ongoingModelUpdate = true;
			hearingInstrument.SatisfyActivated = satisfyActivated;
			ongoingModelUpdate = false;
        }
        
        /// <summary>
        /// Apply a new value of external phase computation progress.
        /// </summary>
        /// <param name="satisfyProgress">Value in [0,32767].</param>
        protected void ApplyHearingInstrumentSatisfyProgress(ushort satisfyProgress)
        {
			ongoingModelUpdate = true;
			hearingInstrument.SatisfyProgress = satisfyProgress;
			ongoingModelUpdate = false;
        }
        
        /// <summary>
        /// To apply a new "gainInfoEnabled" flag for the requested HearingInstrument.
        /// </summary>
        /// <param name="gainInfoEnabled">Flag indicating appLibAPI gainInfo features enablement for parameterAdapt devices.</param>
        protected void ApplyHearingInstrumentGainInfoEnabled(bool gainInfoEnabled)
        {
			ongoingModelUpdate = true;
			hearingInstrument.GainInfoEnabled = gainInfoEnabled;
			ongoingModelUpdate = false;
        }
        
        /// <summary>
        /// To apply a new GainInfoBLE value to the HearingInstrument instance.
        /// </summary>
        /// <param name="gainInfoBLE"><see cref="GainInfoBLE"/> instance.</param>
        protected void ApplyHearingInstrumentGainInfo(GainInfoBLE gainInfoBLE)
        {
			GainInfo gainInfo;
			
			if (gainInfoBLE.IsP4P5)
			{
                gainInfo = new GainInfo((int)gainInfoBLE.Bass, 
                                         (int)gainInfoBLE.Treble, 
                                         (GainInfo.CutoffFrequencySelectorType)gainInfoBLE.CutoffFrequencySelector);
			}
			else
			{
                gainInfo = new GainInfo((int)gainInfoBLE.Bass, 
                                         (int)gainInfoBLE.Middle, 
                                         (int)gainInfoBLE.Treble, 
                                         (GainInfo.CrossoverFrequencySelectorType)gainInfoBLE.CrossoverFrequencyLowSelector, 
                                         (GainInfo.CrossoverFrequencySelectorType)gainInfoBLE.CrossoverFrequencyHighSelector, 
                                         gainInfoBLE.GainHandles.ToList());
			}
				
			ongoingModelUpdate = true;
			hearingInstrument.GainInfo = gainInfo;
			ongoingModelUpdate = false;
        }
        
		/// <summary>
		/// To apply a new melody on the hearing instrument.
		/// </summary>
		/// <param name="melody"><see cref="HearingInstrumentMelody"/> value</param>
		protected void ApplyHearingInstrumentMelody(byte melody)
        {
            // Melody bytes that are not defined in HearingInstrumentMelody fall back to Idle, so
            // an unknown code is never stored in the enum.
            int melodyId = (int)melody;
            HearingInstrumentMelody convertedMelody = HearingInstrumentMelody.Idle;

            if (Enum.IsDefined(typeof(HearingInstrumentMelody), melodyId))
            {
                convertedMelody = (HearingInstrumentMelody)melodyId;
            }

			ongoingModelUpdate = true;
			hearingInstrument.Melody = convertedMelody;
			ongoingModelUpdate = false;
		}
        
		/// <summary>
		/// To apply a new led state on the hearing instrument.
		/// </summary>
		/// <param name="led"><see cref="HearingInstrumentLed"/> value</param>
		protected void ApplyHearingInstrumentLed(byte led)
        {
            // LED bytes that are not defined in HearingInstrumentLed fall back to Idle.
            int convertedLed = (int)led;
            HearingInstrumentLed connectionLed = HearingInstrumentLed.Idle;

            if (Enum.IsDefined(typeof(HearingInstrumentLed), convertedLed))
            {
                connectionLed = (HearingInstrumentLed)convertedLed;
            }

			ongoingModelUpdate = true;
			hearingInstrument.Led = connectionLed;
			ongoingModelUpdate = false;
		}
        
        /// <summary>
        /// Set the available programs version.
        /// </summary>
        /// <param name="availableProgramsVersion">Available programs version value to set for hearing instrument.</param>
        protected void ApplyHearingInstrumentAvailableProgramsVersion(uint availableProgramsVersion)
        {
			ongoingModelUpdate = true;
			hearingInstrument.AvailableProgramsVersion = availableProgramsVersion;
			ongoingModelUpdate = false;
        }

        /// <summary>
        /// Apply a new HearingInstrument IsRFTEnabled flag to the HearingInstrument instance.
        /// </summary>
        /// <param name="isRFTEnabled">The new flag value.</param>
        protected void ApplyHearingInstrumentIsRFTEnabled(bool isRFTEnabled)
        {
			ongoingModelUpdate = true;
			hearingInstrument.IsRFTEnabled = isRFTEnabled;
			ongoingModelUpdate = false;
        }

        /// <summary>
        /// Apply a new HearingInstrument IsRFUEnabled flag to the HearingInstrument instance.
        /// </summary>
        /// <param name="isRFUEnabled">The new flag value.</param>
        protected void ApplyHearingInstrumentIsRFUEnabled(bool isRFUEnabled)
        {
			ongoingModelUpdate = true;
			hearingInstrument.IsRFUEnabled = isRFUEnabled;
			ongoingModelUpdate = false;
        }

        /// <summary>
        /// Reset IsAutoDAIManualProgram.
        /// </summary>
        protected void ResetIsAutoDAIManualProgram()
        {
			ongoingModelUpdate = true;

            // Only the first four program indices are reset. The other programs keep their
            // IsAutoDAIManualProgram value.
            for (int programIndex = 0; programIndex < 4; ++programIndex)
            {
                (hearingInstrument.GetProgramForIndex((ProgramIndex)programIndex) as Program).IsAutoDAIManualProgram = false;
            }

			ongoingModelUpdate = false;
        }

        /// <summary>
        /// Set the program IsFitted properties.
        /// </summary>
        protected void ApplyProgramIsFitted(BitVector fittedPrograms)
        {
			ongoingModelUpdate = true;

            // A vector that is null or does not hold exactly 11 flags is ignored, and the fitted
            // state is left unchanged.
            if (fittedPrograms != null && fittedPrograms.FlagCount == HearingGlobals.NbOfHearingInstrumentPrograms)
            {
                hearingInstrument.ApplyFittedPrograms(fittedPrograms);
            }
            
			ongoingModelUpdate = false;
        }

        /// <summary>
        /// Set the program IsAvailable properties.
        /// </summary>
        protected void ApplyProgramIsAvailable(BitVector availablePrograms)
        {
			ongoingModelUpdate = true;

            // The whole update is dropped unless the vector holds 11 flags and flag 0 is set, so a
            // partial or malformed vector cannot clear the availability of every program.
            if (availablePrograms != null && availablePrograms.FlagCount == HearingGlobals.NbOfHearingInstrumentPrograms && availablePrograms[0])   // i.e. BF mandatory
            {
                for (int programIndex = 0; programIndex < HearingGlobals.NbOfHearingInstrumentPrograms; ++programIndex)
                {
                    (hearingInstrument.GetProgramForIndex((ProgramIndex)programIndex) as Program).IsAvailable = availablePrograms[programIndex];
                }
            }

			ongoingModelUpdate = false;
        }

        /// <summary>
        /// Set the program EnvironmentId properties.
        /// </summary>
        protected void ApplyProgramEnvironmentIds(UInt32[] environmentIds)
        {
			ongoingModelUpdate = true;

            // The array is indexed by PresetIndex rather than ProgramIndex. Each program is mapped
            // to its preset slot, so several programs may read the same entry.
            if (environmentIds != null && environmentIds.Length == HearingGlobals.NbOfHearingInstrumentPresets)
            {
                for (int programIndex = 0; programIndex < HearingGlobals.NbOfHearingInstrumentPrograms; ++programIndex)
                {
                    Program program = hearingInstrument.GetProgramForIndex((ProgramIndex)programIndex) as Program;
                    
                    //Get associated PresetIndex.
                    PresetIndex presetIndex = HearingGlobals.PresetIndexFromProgramIndex((ProgramIndex)programIndex);

                    program.NativeEnvironmentId = environmentIds[(int)presetIndex];
                }
            }

			ongoingModelUpdate = false;
        }

        /// <summary>
        /// Set the program input mode properties.
        /// </summary>
        protected void ApplyProgramInputModes(byte[] inputModes)
        {
			ongoingModelUpdate = true;

            if (inputModes != null)
            {
                // The loop covers only as many programs as there are bytes in the array. Programs
                // beyond that length keep their current input mode.
                for (int programIndex = 0; programIndex < inputModes.Length; ++programIndex)
                {
                    Program program = hearingInstrument.GetProgramForIndex((ProgramIndex)programIndex) as Program;
                    
					try
                    {
                        // If the cast or the InputMode setter throws, the program falls back to
                        // NoInputMode instead of stopping the whole loop.
                        program.InputMode = (ProgramInputMode)inputModes[programIndex];
                    }
                    catch (Exception)
					{
                        program.InputMode = ProgramInputMode.NoInputMode;
                    }
                }
			}

			ongoingModelUpdate = false;
        }

        /// <summary>
        /// To update the name of the specified program and report model update to applications.
        /// </summary>
        /// <param name="program">Program to update.</param>
        /// <param name="name">The new name of the program.</param>
        protected void ApplyProgramName(Program program, string name)
        {
			ongoingModelUpdate = true;
            program.Name = name;
			ongoingModelUpdate = false;
        }

        /// <summary>
        /// To update the category of the specified program and report model update to applications.
        /// </summary>
        /// <param name="program">Program to update</param>
        /// <param name="category">New category.</param>
        protected void ApplyProgramCategory(Program program, byte category)
        {
            // Category bytes that are not defined in ProgramCategory fall back to NoDevice.
            int categoryId = (int)category;
            ProgramCategory programCategory = ProgramCategory.NoDevice;

            if (Enum.IsDefined(typeof(ProgramCategory), categoryId))
            {
                programCategory = (ProgramCategory)categoryId;
            }
			
			ongoingModelUpdate = true;
            program.Category = programCategory;
			ongoingModelUpdate = false;
        }
        
        /// <summary>
        /// To get the associated number of non-null StandardFeaturesBLE.
        /// </summary>
        protected byte NbOfStandardFeatures
        {
            get
            {
                // The Dooku1 platform packs 9 standard features per object, and every other
                // platform packs 8. This property reads Info.ProductInfo, so Info must already be
                // set when it is used.
                return (byte)((hearingInstrument.Info.ProductInfo.Platform == ProductInformationPlatform.Dooku1) ? 9 : 8);
            }
        }
        
        /// <summary>
        /// To get the associated DisabledStandardFeaturesBLEs.
        /// </summary>
        /// <param name="nbOfStandardFeatures">The number of standard features to pack in one StandardFeaturesBLE object.</param>
        /// <returns>Array of StandardFeaturesBLE objects on per program basis.</returns>
        private static StandardFeaturesBLE[] DisabledStandardFeaturesBLEs(byte nbOfStandardFeatures)
        {
            int standardFeaturesBLEsArraySize = 0;
            
            // Nine features give 9 disabled entries, and any other count gives 4. Programs past
            // the end of the array are set to null by the callers below.
            if (nbOfStandardFeatures == 9)
            {
                standardFeaturesBLEsArraySize = 9;
            }
            else
            {
                standardFeaturesBLEsArraySize = 4;
            }
            
            BLE.HI.StandardFeaturesBLE[] disabledStandardFeaturesBLEs = new StandardFeaturesBLE[standardFeaturesBLEsArraySize];
            
            for (int presetIndex = 0; presetIndex < standardFeaturesBLEsArraySize; ++presetIndex)
            {
                disabledStandardFeaturesBLEs[presetIndex] = StandardFeaturesBLE.Default(nbOfStandardFeatures);
            }

            return disabledStandardFeaturesBLEs;
        }

        /// <summary>
        /// To apply the factory default standard features for device.
        /// </summary>
        /// <param name="defaultStandardFeaturesBLEs">A default list of standard features BLE per program.</param>
        protected void ApplyProgramDefaultStandardFeatures(StandardFeaturesBLE[] defaultStandardFeaturesBLEs = null)
        {
            if (defaultStandardFeaturesBLEs == null)
            {
                // When no array is passed in, every program gets a disabled default set sized for
                // the current platform.
                defaultStandardFeaturesBLEs = DisabledStandardFeaturesBLEs(NbOfStandardFeatures);
            }

			ongoingModelUpdate = true;

            // An array longer than the number of programs is ignored entirely, and the defaults
            // are left unchanged.
            if (defaultStandardFeaturesBLEs.Length <= HearingGlobals.NbOfHearingInstrumentPrograms)
            {
                for (int programIndex = 0; programIndex < HearingGlobals.NbOfHearingInstrumentPrograms; ++programIndex)
                {
                    Program program = hearingInstrument.GetProgramForIndex((ProgramIndex)programIndex) as Program;

                    // P5 and programs beyond the end of the array are always set to null.
                    if (programIndex != (int)ProgramIndex.NotUsed && programIndex < defaultStandardFeaturesBLEs.Length)  // Program.DefaultStandardFeatures setter will set P5 DefaultStandardFeatures value to null anyhow !
					{
                        program.DefaultStandardFeatures = new StandardFeatures(defaultStandardFeaturesBLEs[programIndex]);
                    }
                    else
                    {
                        program.DefaultStandardFeatures = null;
                    }
                }
            }

			ongoingModelUpdate = false;
        }

        /// <summary>
        /// To apply all the standard features.
        /// </summary>
        protected void ApplyProgramStandardFeatures(StandardFeaturesBLE[] standardFeaturesBLEs = null)
        {
            if (standardFeaturesBLEs == null)
            {
                standardFeaturesBLEs = DisabledStandardFeaturesBLEs(NbOfStandardFeatures);
            }

			ongoingModelUpdate = true;

            // An array longer than the number of programs is ignored entirely.
            if (standardFeaturesBLEs.Length <= HearingGlobals.NbOfHearingInstrumentPrograms)
            {
                for (int programIndex = 0; programIndex < HearingGlobals.NbOfHearingInstrumentPrograms; ++programIndex)
                {
                    Program program = hearingInstrument.GetProgramForIndex((ProgramIndex)programIndex) as Program;

                    // P5 and programs beyond the end of the array are set to null.
                    if (programIndex != (int)ProgramIndex.NotUsed && programIndex < standardFeaturesBLEs.Length)    // Program.StandardFeatures setter will set P5 StandardFeatures value to null anyhow !
					{
                        program.StandardFeatures = new StandardFeatures(standardFeaturesBLEs[programIndex]);
                    }
                    else
                    {
                        program.StandardFeatures = null;
                    }
                }
            }

			ongoingModelUpdate = false;
        }
        
        /// <summary>
        /// Apply a new Program TSGEnabled flag to the Program instance.
        /// </summary>
        /// <param name="program">Program object.</param>
        /// <param name="tsgEnabled">The new value of the TSGEnabled flag.</param>
        protected void ApplyProgramTSGEnabled(Program program, bool tsgEnabled)
        {
			ongoingModelUpdate = true;
            program.TSGEnabled = tsgEnabled;
			ongoingModelUpdate = false;
        }
        #endregion
	}
}
