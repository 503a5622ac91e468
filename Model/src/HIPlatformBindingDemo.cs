using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Common;
using Nito.AsyncEx;
using Newtonsoft.Json;
using BLE;
using BLE.HI;

namespace Model
{
	/// <summary>
	/// This HIPlatformBinding is the binding for hearing instruments in Demo mode.
	/// </summary>
	public class HIPlatformBindingDemo : HIPlatformBindingBase
	{
        /// <summary>
        /// Index of PNR standard feature as per LIBAPI8 dynamic features knowledge.
        /// </summary>
        private const int DemoIndexPNR = 0;

        /// <summary>
        /// Index of Beamwidth standard feature as per LIBAPI8 dynamic features knowledge.
        /// </summary>
        private const int DemoIndexBeamwidthLevel = 1;

        /// <summary>
        /// Index of Bandsplit standard feature as per LIBAPI8 dynamic features knowledge.
        /// </summary>
        private const int DemoIndexBandsplitLevel = 2;

        /// <summary>
        /// Index of WindNoiseReduction standard feature as per LIBAPI8 dynamic features knowledge.
        /// </summary>
        private const int DemoIndexWindNoiseReduction = 3;
        
        /// <summary>
        /// Index of ImpulseNoiseReduction standard feature as per LIBAPI8 dynamic features knowledge.
        /// </summary>
        private const int DemoIndexImpulseNoiseReduction = 8;

        /// <summary>
        /// Index of LowpassCutoffFrequency standard feature as per LIBAPI8 dynamic features knowledge.
        /// </summary>
        private const int DemoIndexLowpassCutoffFrequency = 4;

        /// <summary>
        /// Index of HighpassCutoffFrequency standard feature as per LIBAPI8 dynamic features knowledge.
        /// </summary>
        private const int DemoIndexHighpassCutoffFrequency = 5;

        /// <summary>
        /// Index of AmplitudeModulation standard feature as per LIBAPI8 dynamic features knowledge.
        /// </summary>
        private const int DemoIndexAmplitudeModulation = 6;

        /// <summary>
        /// Index of NatucyveZos standard feature as per LIBAPI8 dynamic features knowledge.
        /// </summary>
        private const int DemoIndexNatucyveZos = 7;
        
        /// <summary>
        /// The demo mode configuration.
        /// </summary>
        private string demoModeConfigurationJSON = "";

        /// <summary>
        /// Create a HIPlatform demo instance.
        /// </summary>
        public HIPlatformBindingDemo(string demoModeConfigurationJSON)
        {
            this.demoModeConfigurationJSON = demoModeConfigurationJSON;
        }

        public void CheckThatAttributeExistsForProperty(Type type, string propertyName, Type attrType)
        {
            // GetRuntimeProperties is used because this library targets a portable profile.
            // Matching is done on the name only, so the first property found with that name is the
            // one checked.
            PropertyInfo propertyInfo = type.GetRuntimeProperties().FirstOrDefault(p => p.Name == propertyName);

            if (propertyInfo == null)
            {
                throw new Exception("Broken code assumption related to property !!!");
            }

            if (propertyInfo.GetCustomAttribute(attrType) == null)
            {
                throw new Exception("Broken code assumption related to attribute !!!");
            }
        }

        #region Implementation of HIPlatformBindingBase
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
        public async override Task AttachHearingInstrumentToHIPlatform(IHearingInstrument hearingInstrumentParam, IHIPlatform hiPlatformParam, bool skipSecurityStatusCheckParam, string bimodallyPairedDeviceUUIDParam, string bimodallyPairedDeviceOwnIdParam, TrustedBondInformation? trustedBondInformationParam = null)
        {
            // The values below are written straight to the instrument rather than through the
            // Apply helpers, so the instrument may raise change events while it is being attached.
            hearingInstrument = hearingInstrumentParam as HearingInstrument;
            hiPlatform = hiPlatformParam;
            skipSecurityStatusCheck = skipSecurityStatusCheckParam;
            bimodallyPairedDeviceUUID = bimodallyPairedDeviceUUIDParam;
            bimodallyPairedDeviceOwnId = bimodallyPairedDeviceOwnIdParam;
            trustedBondInformation = trustedBondInformationParam;

			DemoHearingInstrumentDescriptor demoHearingInstrumentDescriptor = DemoModeConfiguration.LoadDemoModeConfiguration(demoModeConfigurationJSON).DemoHearingInstrumentDescriptor;
            
            string bluetoothUUID = (hearingInstrument.Side == HearingInstrumentSide.Left) ? "12345678-1234-1234-1234-000000000000" : "12345678-1234-1234-1234-111111111111";
			// The fixed demo UUID marks an instrument that has already been initialised. The
			// once-only blocks below run only when the UUID differs from it, so fields the GUI
			// changes later survive reattaching.
			bool isFirstTime = hearingInstrument.UUID != bluetoothUUID;
			if (isFirstTime)
			{
				hearingInstrument.UUID = bluetoothUUID;
				hearingInstrument.IsSeeded = false;
                hearingInstrument.BimodallyPairedDeviceUUID = null;
                hearingInstrument.BimodallyPairedDeviceOwnId = null;
			}
            
            // Init fakes for values that may change through life of client code.
            
            hearingInstrument.State = HearingInstrumentState.Connected;
            hearingInstrument.SetRSSI(HearingGlobals.RSSIFullSignalInDb);
			
			// Init fakes for values that don't change through life of client code.
			//     Allow update of HearingInstrumentInfo "once for all" : i.e. cannot be changed by GUI in demo mode !!!/
			if (isFirstTime)
			{
				HearingInstrumentInfo info = HearingInstrumentInfo.Default();
				// The Bluetooth address, HIID and serial number each differ only by side, so the
				// left and right demo instruments stay distinct.
				info.BluetoothAddress = (hearingInstrument.Side == HearingInstrumentSide.Left) ? 0x7CA15D2C0000UL : 0x7CA15D2C0001UL;
                info.HIID = (hearingInstrument.Side == HearingInstrumentSide.Left) ? 
                    new byte[] { (byte)'\x8C', (byte)'\x76', (byte)'\xF5', (byte)'\x4B', (byte)'\xB6', (byte)'\xF4', (byte)'\x43', (byte)'\x08', (byte)'\xAA', (byte)'\x11', (byte)'\x91', (byte)'\xD8', (byte)'\x1C', (byte)'\xEE', (byte)'\xBB', (byte)'\x24', (byte)'\x00', (byte)'\x00', (byte)'\x00', (byte)'\x00' } : 
                    new byte[] { (byte)'\x52', (byte)'\xB4', (byte)'\xBE', (byte)'\x39', (byte)'\x50', (byte)'\xB6', (byte)'\xE8', (byte)'\x2C', (byte)'\xB2', (byte)'\x9C', (byte)'\xEE', (byte)'\xBD', (byte)'\x0C', (byte)'\xBF', (byte)'\x05', (byte)'\xAA', (byte)'\x00', (byte)'\x00', (byte)'\x00', (byte)'\x01' } ;
				info.FirmwareRevision = "L674P674C40";
				info.ModelNumber = demoHearingInstrumentDescriptor.ModelNumber;
				info.SerialNumber = (hearingInstrument.Side == HearingInstrumentSide.Left) ? "1600800000" : "1600800001";
				info.OwnId = "OwnId";
				info.OtherId = "OtherId";
                info.DeviceId = demoHearingInstrumentDescriptor.DeviceId;
                info.DeviceName = demoHearingInstrumentDescriptor.DeviceName;
                info.PrivateLabelId = 0;
                hearingInstrument.Info = info;
			}
            
			hearingInstrument.BatteryLevel = HearingGlobals.MaxBatteryLevel;
			hearingInstrument.BatteryChargerState = Model.HIBatteryChargerState.NotCharging;
			
			hearingInstrument.MixInState = HIMixInState.NoMixIn;
            hearingInstrument.IsStreamingAudio = false;

            List<DemoProgramDescriptor> demoProgramDescriptors = demoHearingInstrumentDescriptor.DemoProgramDescriptors;

			// Allow update of Program stuff "once for all" : i.e. cannot be changed by GUI in demo mode !!!
			if (isFirstTime)
			{
				// The descriptor list must hold at least NbOfHearingInstrumentPrograms entries, or the
				// index in this loop throws.
				BitVector fittedPrograms = new BitVector(HearingGlobals.NbOfHearingInstrumentPrograms, null);

				// Fitted programs as given by the demo program descriptors
				for (int i = 0; i < HearingGlobals.NbOfHearingInstrumentPrograms; ++i)
				{
                    fittedPrograms[i] = demoProgramDescriptors[i].IsFitted;
				}
                ApplyProgramIsFitted(fittedPrograms);

				// P1-4 are available, P7-9 when fitted
				BitVector availablePrograms = new BitVector(HearingGlobals.NbOfHearingInstrumentPrograms, null);

				for (int i = 0; i < HearingGlobals.NbOfHearingInstrumentPrograms; ++i)
				{
                    // P1 to P4 are always available. P7 to P9 are available only when fitted. Flag
                    // 0 must end up true, or ApplyProgramIsAvailable ignores the whole vector.
                    availablePrograms[i] = ((i >= (int)ProgramIndex.P1 && i <= (int)ProgramIndex.P4) || (i >= (int)ProgramIndex.StreamerA && i <= (int)ProgramIndex.StreamerC && fittedPrograms[i])) ? true : false;
				}
                ApplyProgramIsAvailable(availablePrograms);
				
				// Preset slots P1 to P4 come from the descriptors; the streamer, AutoPhone and
				// iPhone/BTB slots hold fixed environments.
				UInt32[] environmentIds = new UInt32[HearingGlobals.NbOfHearingInstrumentPresets];

                for (int programIndex = 0; programIndex < 4; ++programIndex)
                {
                    // P1-4 environment ids as given by the demo program descriptors.
                    environmentIds[(int)HearingGlobals.PresetIndexFromProgramIndex((ProgramIndex)programIndex)] = demoProgramDescriptors[programIndex].EnvironmentId;
                }

				environmentIds[(int)PresetIndex.Streamer] = (UInt32)PredefinedEnvironment.InterpersonalCommunication;
				environmentIds[(int)PresetIndex.AutoPhone] = (UInt32)PredefinedEnvironment.Phonecall;
				environmentIds[(int)PresetIndex.IPhoneBTB] = (UInt32)PredefinedEnvironment.BluetoothStreaming;
                
                ApplyProgramEnvironmentIds(environmentIds);
                
				// Input modes as given by the demo program descriptors, overridden for P6-11
                byte[] inputModes = (from p in demoProgramDescriptors select (byte)p.InputMode).ToArray();
                // The P6 to P11 overrides assume the descriptor list reaches P11. A shorter list
                // throws here.
                inputModes[(int)ProgramIndex.AutoPhone] = (byte)ProgramInputMode.InputMode14;
                inputModes[(int)ProgramIndex.StreamerA] = (byte)ProgramInputMode.InputMode7;
                inputModes[(int)ProgramIndex.StreamerB] = (byte)ProgramInputMode.InputMode7;
                inputModes[(int)ProgramIndex.StreamerC] = (byte)ProgramInputMode.InputMode7;
                inputModes[(int)ProgramIndex.IPhone] = (byte)ProgramInputMode.InputMode7;
                inputModes[(int)ProgramIndex.BTB] = (byte)ProgramInputMode.InputMode7;
                ApplyProgramInputModes(inputModes);
                
                List<ProgramCategory> categories = (from p in demoProgramDescriptors select p.Category).ToList();
                categories[(int)ProgramIndex.StreamerA] = ProgramCategory.DeviceStreamer;
                categories[(int)ProgramIndex.StreamerB] = ProgramCategory.DeviceStreamer;
                categories[(int)ProgramIndex.StreamerC] = ProgramCategory.DeviceStreamer;
                categories[(int)ProgramIndex.IPhone] = ProgramCategory.NoDevice;
                categories[(int)ProgramIndex.BTB] = ProgramCategory.DeviceStreamer;
                // Categories and accessory types are applied before names, because the demo name
                // delegate uses AccessoryType and UnifiedEnvironmentId.
                ApplyProgramCategories(categories);

                List<ProgramAccessoryType> accessoryTypes = (from p in demoProgramDescriptors select p.AccessoryType).ToList();
                ApplyProgramAccessoryTypes(accessoryTypes);

                List<string> programNames = (from p in demoProgramDescriptors select p.Name).ToList();
                ApplyProgramNames(programNames);

                List<Dictionary<string, string>> standardFeaturesDescriptors = (from p in demoProgramDescriptors select p.StandardFeatures).ToList();
                // This has to run after Info and the environment ids are set, because it reads the
                // platform and each program's UnifiedEnvironmentId.
                ApplyProgramStandardFeatures(standardFeaturesDescriptors);
				
                // Set available programs version.
				hearingInstrument.AvailableProgramsVersion = 7;
				
				// Set last fitted ID with a non-zero value.
				hearingInstrument.LastFittedId = 1481678200; // Any value non-zero and no need to set ApplyHearingInstrumentLastFittedDateAndTime(...) since no hearingInstrument.LastFittedDateAndTime update from FUPC response upon execution of FittingUpdateCommand in Demo mode.

				// Set  selected programIndex
				hearingInstrument.SelectedProgramIndex = ProgramIndex.P1;

				// Set default attenuation (aka volumes)
				Volume volume = Volume.Default();
                // The same Volume instance is assigned to both defaults, and to the current
                // volumes further down.
                volume.CurrentVolume = demoHearingInstrumentDescriptor.DefaultAttenuation;
				hearingInstrument.DefaultMicrophoneVolume = volume;
				hearingInstrument.DefaultDeviceVolume = volume;

                // Set RCPaired true
                hearingInstrument.IsRemoteControlPaired = true;
                hearingInstrument.IsBTBPaired = true;
			}
			
            // Current volumes are reset to the defaults on every attach, not only the first time.
            hearingInstrument.MicrophoneVolume = hearingInstrument.DefaultMicrophoneVolume;
            hearingInstrument.DeviceVolume = hearingInstrument.DefaultDeviceVolume;

			// Device is not streaming in demo mode
			hearingInstrument.IsDeviceConnected = false;
			
			// Init Phase stuff to fixed field values in demo mode
			if (isFirstTime)
			{
                hearingInstrument.SatisfyActivated = false;
                // short.MaxValue, which is 32767, is the top of the documented progress range.
                hearingInstrument.SatisfyProgress = (ushort)short.MaxValue; //Indicates process complete.
                hearingInstrument.GainInfoEnabled = true; //AppLib4 specific (used for parameterAdapt based var. a dev.).
			}
			
			// Init GainInfo from hearinginstrument info.
			hearingInstrument.GainInfo = GainInfo.Default(hearingInstrument.Info);
			
			// Hardcoded in Demo HI
			hearingInstrument.Melody = HearingInstrumentMelody.Program1Selected;
			
			// Hardcoded in Demo HI
			hearingInstrument.Led = HearingInstrumentLed.Program1;
			
			if (isFirstTime)
			{
                hearingInstrument.IsRFTEnabled = true;
                hearingInstrument.IsRFUEnabled = true;
			}
        }

        /// <summary>
        /// A name supplied by the demo name delegate takes precedence. The descriptor name is used
        /// only when the delegate is absent or returns null.
        /// </summary>
        private void ApplyProgramNames(IList<string> names)
        {
            for (int programIndex = 0; programIndex < HearingGlobals.NbOfHearingInstrumentPrograms; ++programIndex)
            {
                IProgram program = hearingInstrument.GetProgramForIndex((ProgramIndex)programIndex);
				
				string demoModeProgramName = null;
				// The delegate getter is called twice, so both calls are expected to return the
				// same delegate.
				if (HearingModel.GetDemoModeProgramNameDeleg() != null)
				{
					demoModeProgramName = HearingModel.GetDemoModeProgramNameDeleg()((int)program.UnifiedEnvironmentId, program.AccessoryType);				
				}
				
				program.Name = demoModeProgramName ?? names[programIndex];
            }
        }

        private void ApplyProgramCategories(IList<ProgramCategory> categories)
        {
            for (int programIndex = 0; programIndex < HearingGlobals.NbOfHearingInstrumentPrograms; ++programIndex)
            {
                (hearingInstrument.GetProgramForIndex((ProgramIndex)programIndex) as Program).Category = categories[programIndex];
            }
        }

        private void ApplyProgramAccessoryTypes(IList<ProgramAccessoryType> accessoryTypes)
        {
            for (int programIndex = 0; programIndex < HearingGlobals.NbOfHearingInstrumentPrograms; ++programIndex)
            {
                (hearingInstrument.GetProgramForIndex((ProgramIndex)programIndex) as Program).AccessoryType = accessoryTypes[programIndex];
            }
        }
        
        private int GetStandardFeaturesIndexForFeatureWithName(string featureName)
        {
            switch (featureName)
            {
                case "Pnr.Mode":
                    return DemoIndexPNR;
                case "Directionality.BeamwidthLevel":
                    return DemoIndexBeamwidthLevel;
                case "Directionality.BandsplitLevel":
                    return DemoIndexBandsplitLevel;
                case "WindNoiseReduction":
                    return DemoIndexWindNoiseReduction;
                case "ImpulseNoiseReductionModeRecipe":
                    return DemoIndexImpulseNoiseReduction;
                case "Tsg.LowpassCutoffFrequency":
                    return DemoIndexLowpassCutoffFrequency;
                case "Tsg.HighpassCutoffFrequency":
                    return DemoIndexHighpassCutoffFrequency;
                case "Tsg.AmplitudeModulationAttenuation":
                    return DemoIndexAmplitudeModulation;
                case "Tsg.NaturalSound":
                    return DemoIndexNatucyveZos;
                default:
                    return -1;
            }
        }

        private void ApplyProgramStandardFeatures(List<Dictionary<string, string>> standardFeaturesDescriptorList)
        {
            ProductInformationPlatform platform = hearingInstrument.Info.ProductInfo.Platform;

            // Palpatine4 instruments skip standard feature setup here and keep whatever features
            // they already have.
            if (platform == ProductInformationPlatform.Palpatine4)
            {
                return;
            }

            IReadOnlyList<IProgram> stdFeatProgs = hearingInstrument.StdFeaturesPrograms;
            
            // Extract all info relevant from list of programs in sqlite DB, where NE is in (NE1, NE2, ...)

            FeatureDatabaseSession featureDatabaseSession = new FeatureDatabaseSession();
            
            // When the query returns 0 rows, the method returns early and the features are left
            // untouched. CleanupQueryResult is reached only on the success path.
            if (featureDatabaseSession.PerformQueryForPlatform(platform, (from p in stdFeatProgs select p.UnifiedEnvironmentId).ToList()) == 0)
            {
                return;
            }

            var hearingInstrumentChecker = HearingModel.GetHearingInstrumentCheckerFactory().CreateInstance();
            // Wait blocks the calling thread until the checker has been created, even though this
            // runs from inside an async attach.
            hearingInstrumentChecker.Wait();
            HearingInstrumentCheckerBase hearingInstrumentCheckerResult = hearingInstrumentChecker.Result;
            hearingInstrumentCheckerResult.HearingInstrumentInfo = hearingInstrument.Info;
            
            foreach (Program prog in stdFeatProgs)
            {
                // Intialize to default
                StandardFeatures standardFeaturesDefault = StandardFeatures.Default(NbOfStandardFeatures);

                // Descriptors are looked up by program index, so the list must cover every index
                // used by StdFeaturesPrograms.
                Dictionary<string, string> standardFeaturesDescriptor = standardFeaturesDescriptorList[(int)prog.Index];

                if (standardFeaturesDescriptor == null)
                {
                  // Initialize to default
                  prog.DefaultStandardFeatures = standardFeaturesDefault;
                  // The same StandardFeatures instance is assigned to both the default and the
                  // current features.
                  prog.StandardFeatures = standardFeaturesDefault;
                  
                  continue;
                }

                // Initialize TSG enable parameter to false.
                bool tsgEnable = false;
                
                foreach (var featureEntryInDemoFile in standardFeaturesDescriptor)
                {
                    string featureName = featureEntryInDemoFile.Key;
                    string featureValueName = featureEntryInDemoFile.Value;

                    // Impulse noise reduction occupies index 8, which only exists when there are 9
                    // features, so it is skipped for 8-feature platforms.
                    if (featureName == "ImpulseNoiseReductionModeRecipe" && standardFeaturesDefault.NbOfStandardFeatures == 8)
                    {
                      continue;
                    }
				
                    // Match Unified to Native for Nature Sounds
                    if (featureName == "Tsg.NaturalSound")
                    {
                          // The name is converted to its unified form and back to a side-specific
                          // native form, so the value matches this instrument's side.
                          featureValueName = AdvancedFeaturesGlobals.DeriveNatucyveZosFeatureValueNameFromNatucyveZosUnifiedFeatureValueName(AdvancedFeaturesGlobals.DeriveNatucyveZosUnifiedFeatureValueNameFromNatucyveZosFeatureValueName(featureValueName), hearingInstrument.Side);
                    }
					
                    // Check if the feature being handle is part of tinnitus features.

                    tsgEnable |= AdvancedFeaturesGlobals.FeatureNamesTinnitusManager.Contains(featureName);
                            
                    // Unknown feature names, and indices that do not fit this platform's feature
                    // count, are skipped. Any tinnitus flag gathered above still counts for TSG.
                    int index = GetStandardFeaturesIndexForFeatureWithName(featureName);

                    if (index == -1 || index >= standardFeaturesDefault.NbOfStandardFeatures)
                    {
                        continue;
                    }

                    standardFeaturesDefault[index] = featureDatabaseSession.GetFeatureValueCommandIdForFeatureName(platform, featureName, featureValueName, prog.UnifiedEnvironmentId);
                }

				// If Tsg features are set but the platform does not support the tinnitus manager, then disable TSG.
				
				if (tsgEnable && !hearingInstrumentCheckerResult.IsTinnitusManagerSupported())
				{
					// TSG stays off when the checker reports no tinnitus manager support, even if
					// the descriptor lists tinnitus features.
					tsgEnable = false;
				}
				
                // Ensure the TSG enable feature is well set.
                prog.TSGEnabled = tsgEnable;
                
                // The same StandardFeatures instance is assigned to both the default and the
                // current features.
                prog.DefaultStandardFeatures = standardFeaturesDefault;
                prog.StandardFeatures = standardFeaturesDefault; 
            }

            featureDatabaseSession.CleanupQueryResult();
        }
        
        /// <summary>
        /// De-attach the HIPlatform instance from the associated HearingInstrument (previously attached).
        /// </summary>
        public override void DetachHearingInstrumentFromHIPlatform(bool forget)
        {
        }
		#endregion
	}
}
