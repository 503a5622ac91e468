using Autofac;
using BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6;
using BluetoothLE.Core.BusinessLayer.Manager;
using Foundation.Core.BusinessLayer.AnswerParser;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.Logger;
using System;
using System.Linq;

namespace BluetoothLE.Core.BusinessLayer.AnswerParser.ActiveProgramInfoParser.D10.V6
{
	/// <summary>
	/// This class parses the ProgramInfoBlock coming from the device into
	/// a ActiveProgramInfo class.
	/// This class is specialized for firmware D10 version 6.
	/// </summary>
	public class ActiveProgramInfoParser : IActiveProgramInfoParser
    {
        private const string LogTag = "ActiveProgramInfoParser";
		private DataStructures.D10.V5.ActiveProgramInfoBlock _activeProgramInfoBlockV5;
		private D10.V5.ActiveProgramInfoParser _activeProgramInfoParserV5;
		private AnswerParserUtils _answerParserUtils;
		private FirmwareVolumeTuning _firmwareVolumeTuning;

        /// <summary>
        /// Parameterless constructor used during deserializing.
        /// </summary>
        public ActiveProgramInfoParser()
        {
            ResolveContainerObjects();
        }

        /// <summary>
        /// This constructor is used during registration.
        /// </summary>
        /// <param name="utils">Utilities to fill the objects with the ANSWER fields.</param>
		public ActiveProgramInfoParser(AnswerParserUtils utils, FirmwareVolumeTuning firmwareVolumeTuning)
        {
            _answerParserUtils = utils;
			_firmwareVolumeTuning = firmwareVolumeTuning;
        }

		public DataStructures.ActiveProgramInfo.ActiveProgramInfo ParseActiveProgramInfo(byte[] answerData)
        {
            try
            {
				// The active program info is transmitted as little endian.
				// To change the order it is reversed before the bit conversion.
                Array.Reverse(answerData);

				// A fresh V5 parser and V5 block are created on every call. ParseAudioLevelsData
				// and ParseOperationTimeData read the audio level and operation time fields from
				// this V5 block instead of the V6 one. Both fields must therefore be set here,
				// before ParseActiveProgramInfoBlock runs. Because they are instance fields,
				// overlapping calls on one instance share them.
				_activeProgramInfoParserV5 = new D10.V5.ActiveProgramInfoParser(_answerParserUtils, _firmwareVolumeTuning);
				_activeProgramInfoBlockV5 = _activeProgramInfoParserV5.GetActiveProgramInfoBlocks(answerData);

                //Generating InfoBlocks from ANSWER
                var activeProgramInfoBlock = GetActiveProgramInfoBlocks(answerData);
                //Converting the result fields back to the correct type
                activeProgramInfoBlock = ParseActiveProgramInfoBlock(activeProgramInfoBlock);
                //Adding unit to the infoblocks
                var activeProgramInfo = GetActiveProgramInfo(activeProgramInfoBlock);
				// This runs after the block has been turned into the model, because the tuning
				// needs both the raw position and the receiver-muted flag. The raw position is
				// replaced by the firmware-specific volume level.
				activeProgramInfo.UserControl.CurrentVcPosition = _firmwareVolumeTuning.GetVolumeLevel(activeProgramInfo.UserControl.CurrentVcPosition, activeProgramInfo.UserControl.ReceiverMuted);
                // The tinnitus level is inverted against 15. For example, a raw 3 becomes 12 and a
                // raw 15 becomes 0. Running this step a second time would undo it.
                activeProgramInfo.UserControl.TinnitusVc = 15 - activeProgramInfo.UserControl.TinnitusVc;
                // The gain bands are adjusted only after the model is built, so the check works on
                // plain ints rather than on block fields.
                activeProgramInfo = HandleTeleAudiologyUnsignedValue(activeProgramInfo);

                Log.Message($"{LogTag} {activeProgramInfo}");

                var consumerActiveProgramInfo = GetConsumerActiveProgramInfo(activeProgramInfo);
                Log.Message($"{LogTag} {consumerActiveProgramInfo}");

                return consumerActiveProgramInfo;
            }
            catch (AnswerParserException e)
            {
                // Only AnswerParserException is wrapped. Any other exception, such as a null
                // answerData reaching Array.Reverse, passes through unchanged.
                throw new AnswerParserException("ParseActiveProgramInfo() throwed an AnswerParserException", e);
            }
        }

        /// <summary>
        /// A gain band value from 0 to 15 is kept as it is. Any value above 15 is treated as a
        /// two's complement encoding and converted by AnswerParserUtils. Each band is checked on
        /// its own, so the four bands can mix the two cases.
        /// </summary>
        private ActiveProgramInfo HandleTeleAudiologyUnsignedValue(ActiveProgramInfo activeProgramInfo)
        {
            var telAudiology = activeProgramInfo.TeleAudiology;
            
            // The checks read through telAudiology, which is the same object that is written here,
            // so each band sees only its own earlier value.
            if (telAudiology.GainBand1 > 15)
            {
                activeProgramInfo.TeleAudiology.GainBand1 = _answerParserUtils.ConvertTwosComplementToUnsignedInteger(telAudiology.GainBand1);
            }

            if (telAudiology.GainBand2 > 15)
            {
                activeProgramInfo.TeleAudiology.GainBand2 = _answerParserUtils.ConvertTwosComplementToUnsignedInteger(telAudiology.GainBand2);
            }

            if (telAudiology.GainBand3 > 15)
            {
                activeProgramInfo.TeleAudiology.GainBand3 = _answerParserUtils.ConvertTwosComplementToUnsignedInteger(telAudiology.GainBand3);
            }

            if (telAudiology.GainBand4 > 15)
            {
                activeProgramInfo.TeleAudiology.GainBand4 = _answerParserUtils.ConvertTwosComplementToUnsignedInteger(telAudiology.GainBand4);
            }

            return activeProgramInfo;
        }

        /// <summary>
        /// Converts the ANSWER data fields of all blocks to the corresponding values.
        /// </summary>
        /// <param name="actPrgInfoBlk">The ActiveProgramInfoBlock declaration.</param>
        /// <returns>The converted ActiveProgramInfoBlock.</returns>
        private ActiveProgramInfoBlock ParseActiveProgramInfoBlock(ActiveProgramInfoBlock actPrgInfoBlk)
        {
            // The order matters for the V5 fields. ParseAudioLevelsData and ParseOperationTimeData
            // parse the shared V5 block in place, so they rely on _activeProgramInfoBlockV5 being
            // filled for this answer.
            ParseUserControlData(ref actPrgInfoBlk);
            ParsePowerManagementData(ref actPrgInfoBlk);
            ParseClassifierData(ref actPrgInfoBlk);
            ParseActiveAudioStreamingSourceData(ref actPrgInfoBlk);
            ParseSystemSoundsData(ref actPrgInfoBlk);
            ParseAudioLevelsData(ref actPrgInfoBlk);
            ParseOperationTimeData(ref actPrgInfoBlk);
            ParseTeleAudiologyData(ref actPrgInfoBlk);
            ParseArcAddressData(ref actPrgInfoBlk);

            return actPrgInfoBlk;
        }

        /// <summary>
        /// This function creates InfoBlocks and extracts the correct data from the ANSWER data.
        /// </summary>
        /// <param name="answerData">The full answerData.</param>
        /// <returns>The created ActiveProgramInfoBlock.</returns>
        private ActiveProgramInfoBlock GetActiveProgramInfoBlocks(byte[] answerData)
        {
            // Each GetByteBlock call cuts its block's bytes out of the reversed answer. The call
            // is given the empty block for that section so it can take the section's layout from
            // the block itself.
            var activeProgramInfo = new ActiveProgramInfoBlock();

            activeProgramInfo.UserControl = (UserControlBlock)_answerParserUtils.GetByteBlock(activeProgramInfo.UserControl, answerData);
            activeProgramInfo.PowerManagement = (PowerManagementBlock)_answerParserUtils.GetByteBlock(activeProgramInfo.PowerManagement, answerData);
            activeProgramInfo.Classifier = (ClassifierBlock)_answerParserUtils.GetByteBlock(activeProgramInfo.Classifier, answerData);
            activeProgramInfo.AudioStreamingSources = (AudioStreamingSourcesBlock)_answerParserUtils.GetByteBlock(activeProgramInfo.AudioStreamingSources, answerData);
            activeProgramInfo.SystemSounds = (SystemSoundsBlock)_answerParserUtils.GetByteBlock(activeProgramInfo.SystemSounds, answerData);
            activeProgramInfo.AudioLevel = (AudioLevelsBlock)_answerParserUtils.GetByteBlock(activeProgramInfo.AudioLevel, answerData);
            activeProgramInfo.OperationTime = (OperationTimeBlock)_answerParserUtils.GetByteBlock(activeProgramInfo.OperationTime, answerData);
            activeProgramInfo.TeleAudiology = (TeleAudiologyBlock)_answerParserUtils.GetByteBlock(activeProgramInfo.TeleAudiology, answerData);
            activeProgramInfo.ArcBlock = (ArcBlock)_answerParserUtils.GetByteBlock(activeProgramInfo.ArcBlock, answerData);

            return activeProgramInfo;
        }

        /// <summary>
        /// Creates the active program info object from the active program info block.
        /// </summary>
        /// <param name="actPrgInfBlk">The active program info block.</param>
        /// <returns>The active program info object.</returns>
        private ActiveProgramInfo GetActiveProgramInfo(ActiveProgramInfoBlock actPrgInfBlk)
        {
            // Every sub-object is always created here. This means the null checks in
            // GetConsumerActiveProgramInfo never fail for a result built by this class.
            return new ActiveProgramInfo
            {
                UserControl = GetUserControl(ref actPrgInfBlk),
                PowerManagement = GetPowerManagement(ref actPrgInfBlk),
                Classifier = GetClassifier(ref actPrgInfBlk),
                AudioStreamingSource = GetAudioStreamingSource(ref actPrgInfBlk),
                SystemSounds = GetSystemSounds(ref actPrgInfBlk),
                AudioLevel = GetAudioLevel(ref actPrgInfBlk),
                OperationTime = GetOperationTime(ref actPrgInfBlk),
                TeleAudiology = GetTeleAudiology(ref actPrgInfBlk),
                Arc = GetArcAddress(ref actPrgInfBlk)
            };
        }

        /// <summary>
        /// This function returns a consumer active program info,
        /// cuts off the unit of the blocks.
        /// </summary>
        /// <param name="activeProgramInfo">The full active program info.</param>
        /// <returns>An <see cref="DataStructures.ActiveProgramInfo.ActiveProgramInfo"/>.</returns>
        private DataStructures.ActiveProgramInfo.ActiveProgramInfo GetConsumerActiveProgramInfo(ActiveProgramInfo activeProgramInfo)
        {
            // The model is copied field by field into the consumer type. Any field that is not
            // listed here is dropped, including MixMode, which is read from the source but is
            // never set by GetUserControl.
            var tmpConsumerActiveProgramInfo = new DataStructures.ActiveProgramInfo.ActiveProgramInfo();
            
            // Add the user control
            if (activeProgramInfo.UserControl != null)
            {
                tmpConsumerActiveProgramInfo.UserControl = new DataStructures.ActiveProgramInfo.UserControl
                {
                    CurrentVcPosition = activeProgramInfo.UserControl.CurrentVcPosition,
                    CurrentProgram = activeProgramInfo.UserControl.CurrentProgram,
                    StandBy = activeProgramInfo.UserControl.StandBy,
                    SoundBalance = activeProgramInfo.UserControl.SoundBalance,
                    AudioShoeDetected = activeProgramInfo.UserControl.AudioShoeDetected,
                    TCoilDetected = activeProgramInfo.UserControl.TCoilDetected,
                    MixMode = activeProgramInfo.UserControl.MixMode,
                    TinnitusVc = activeProgramInfo.UserControl.TinnitusVc,
                    IntelliZoom = activeProgramInfo.UserControl.IntelliZoom,
                    ReceiverMuted = activeProgramInfo.UserControl.ReceiverMuted,
                    MicMuted = activeProgramInfo.UserControl.MicMuted,
                    Slnf = SetSlnfStates(activeProgramInfo.UserControl.Slnf),
                    Nele = activeProgramInfo.UserControl.Nele,
                };
            }

            // Add the power management
            if (activeProgramInfo.PowerManagement != null)
            {
                tmpConsumerActiveProgramInfo.PowerManagement = new DataStructures.ActiveProgramInfo.PowerManagement
                {
                    BatteryStatus = activeProgramInfo.PowerManagement.BatteryStatus,
                    LowBatteryInterval = activeProgramInfo.PowerManagement.LowBatteryInterval,
                    PowerOnDelay = activeProgramInfo.PowerManagement.PowerOnDelay
                };
            }

            // Add the classifier data
            if (activeProgramInfo.Classifier != null)
            {
                tmpConsumerActiveProgramInfo.Classifier = new DataStructures.ActiveProgramInfo.Classifier()
                {
                    Fb4HNewData = activeProgramInfo.Classifier.Fb4HNewData
                };
            }

            // Add the audio streamin source data
            if (activeProgramInfo.AudioStreamingSource != null)
            {
                tmpConsumerActiveProgramInfo.AudioStreamingSource = new DataStructures.ActiveProgramInfo.AudioStreamingSource
                {
                    AudioStreamingSourceValue = activeProgramInfo.AudioStreamingSource.AudioStreamingSourceValue
                };
            }

            // Add the system sounds
            if (activeProgramInfo.SystemSounds != null)
            {
                tmpConsumerActiveProgramInfo.SystemSounds = new DataStructures.ActiveProgramInfo.SystemSounds
                {
                    HpChange = activeProgramInfo.SystemSounds.HpChange,
                    PowerOnOff = activeProgramInfo.SystemSounds.PowerOnOff,
                    VcScChange = activeProgramInfo.SystemSounds.VcScChange,
                    VcScUpDownLimit = activeProgramInfo.SystemSounds.VcScUpDownLimit,
                    VcScDefault = activeProgramInfo.SystemSounds.VcScDefault,
                    IzoomUpDownLimit = activeProgramInfo.SystemSounds.IzoomUpDownLimit,
                    LowBattery = activeProgramInfo.SystemSounds.LowBattery,
                    Loudness = activeProgramInfo.SystemSounds.Loudness
                };
            }

            // Add the audio levels
            if (activeProgramInfo.AudioLevel != null)
            {
                tmpConsumerActiveProgramInfo.AudioLevel = new DataStructures.ActiveProgramInfo.AudioLevels
                {
                    CrossLevel = activeProgramInfo.AudioLevel.CrossLevel,
                    MicrophoneAttenuation = activeProgramInfo.AudioLevel.MicrophoneAttenuation
                };
            }

            // Add the operation time
            if (activeProgramInfo.OperationTime != null)
            {
                tmpConsumerActiveProgramInfo.OperationTime = new DataStructures.ActiveProgramInfo.OperationTime()
                {
                    OperationTimeValue = activeProgramInfo.OperationTime.OperationTimeValue
                };
            }

            // Add the tele audiology
            if (activeProgramInfo.TeleAudiology != null)
            {
                tmpConsumerActiveProgramInfo.TeleAudiology = new DataStructures.ActiveProgramInfo.TeleAudiology
                {
                    GainBand1 = activeProgramInfo.TeleAudiology.GainBand1,
                    GainBand2 = activeProgramInfo.TeleAudiology.GainBand2,
                    GainBand3 = activeProgramInfo.TeleAudiology.GainBand3,
                    GainBand4 = activeProgramInfo.TeleAudiology.GainBand4
                };
            }

            // Add the arc address
            if (activeProgramInfo.Arc != null)
            {
                tmpConsumerActiveProgramInfo.Arc = new DataStructures.ActiveProgramInfo.Arc()
                {
                    ArcAddress = activeProgramInfo.Arc.ArcAddress
                };
            }

            return tmpConsumerActiveProgramInfo;
        }

        /// <summary>
        /// Resolves the Autofac container.
        /// </summary>
        private void ResolveContainerObjects()
        {
            // Both dependencies are resolved inside a short-lived scope. They are then kept in
            // fields and used after the scope has been disposed.
            using (var scope = AutofacContainer.IoCContainer.BeginLifetimeScope())
            {
                _answerParserUtils = scope.Resolve<AnswerParserUtils>();
				_firmwareVolumeTuning = scope.Resolve<FirmwareVolumeTuning>();
            }
        }

        /// <summary>
        /// Creates the user control object from the user control block.
        /// </summary>
        /// <param name="actPrgInfBlk">The active program info block.</param>
        /// <returns>The user control object.</returns>
        private UserControl GetUserControl(ref ActiveProgramInfoBlock actPrgInfBlk)
        {
            // Each Value read here expects the matching Parse method to have filled that field
            // first. This is why GetActiveProgramInfo runs only after ParseActiveProgramInfoBlock.
            return new UserControl
            {
                CurrentVcPosition = actPrgInfBlk.UserControl.CurrentVcPosition.Value,
                CurrentProgram = actPrgInfBlk.UserControl.CurrentProgram.Value,
                StandBy = actPrgInfBlk.UserControl.StandBy.Value,
                SoundBalance = actPrgInfBlk.UserControl.SoundBalance.Value,
                AudioShoeDetected = actPrgInfBlk.UserControl.AudioShoeDetected.Value,
                TCoilDetected = actPrgInfBlk.UserControl.TCoilDetected.Value,
                TinnitusVc = actPrgInfBlk.UserControl.TinnitusVc.Value,
                IntelliZoom = actPrgInfBlk.UserControl.IntelliZoom.Value,
                ReceiverMuted = actPrgInfBlk.UserControl.ReceiverMuted.Value,
                MicMuted = actPrgInfBlk.UserControl.MicMuted.Value,
                Slnf = actPrgInfBlk.UserControl.Slnf.Value,
                Nele = actPrgInfBlk.UserControl.Nele.Value
            };
        }

        /// <summary>
        /// Creates the power management object from the power management block.
        /// </summary>
        /// <param name="actPrgInfBlk">The active program info block.</param>
        /// <returns>The power management object.</returns>
        private PowerManagement GetPowerManagement(ref ActiveProgramInfoBlock actPrgInfBlk)
        {
            return new PowerManagement
            {
                BatteryStatus = actPrgInfBlk.PowerManagement.BatteryStatus.Value,
                LowBatteryInterval = actPrgInfBlk.PowerManagement.LowBatteryInterval.Value,
                PowerOnDelay = actPrgInfBlk.PowerManagement.PowerOnDelay.Value
            };
        }

        /// <summary>
        /// Creates the classifier object from the classifier block.
        /// </summary>
        /// <param name="actPrgInfBlk">The active program info block.</param>
        /// <returns>The classifier object.</returns>
        private Classifier GetClassifier(ref ActiveProgramInfoBlock actPrgInfBlk)
        {
            return new Classifier
            {
                Fb4HNewData = actPrgInfBlk.Classifier.Fb4HData.Value
            };
        }

        /// <summary>
        /// Creates the audio streaming source object from the audio streaming source block.
        /// </summary>
        /// <param name="actPrgInfBlk">The active program info block.</param>
        /// <returns>The audio streaming source object.</returns>
        private AudioStreamingSource GetAudioStreamingSource(ref ActiveProgramInfoBlock actPrgInfBlk)
        {
            return new AudioStreamingSource
            {
                AudioStreamingSourceValue = (EnumAudioStreamingSource)actPrgInfBlk.AudioStreamingSources.AudioStreamingSource.Value
            };
        }

        /// <summary>
        /// Creates the system sounds object from the system sounds block.
        /// </summary>
        /// <param name="actPrgInfBlk">The active program info block.</param>
        /// <returns>The system sounds object.</returns>
        private SystemSounds GetSystemSounds(ref ActiveProgramInfoBlock actPrgInfBlk)
        {
            return new SystemSounds
            {
                HpChange = actPrgInfBlk.SystemSounds.HpChange.Value,
                PowerOnOff = actPrgInfBlk.SystemSounds.PowerOnOff.Value,
                VcScChange = actPrgInfBlk.SystemSounds.VcScChange.Value,
                VcScUpDownLimit = actPrgInfBlk.SystemSounds.VcScUpDownLimit.Value,
                VcScDefault = actPrgInfBlk.SystemSounds.VcScDefault.Value,
                IzoomUpDownLimit = actPrgInfBlk.SystemSounds.IZoomUpDownLimit.Value,
                LowBattery = actPrgInfBlk.SystemSounds.LowBattery.Value,
                Loudness = actPrgInfBlk.SystemSounds.Loudness.Value
            };
        }

        /// <summary>
        /// Creates the audio levels object from the audio levels block.
        /// </summary>
        /// <param name="actPrgInfBlk">The active program info block.</param>
        /// <returns>The audio levels object.</returns>
        private AudioLevels GetAudioLevel(ref ActiveProgramInfoBlock actPrgInfBlk)
        {
            return new AudioLevels
            {
                CrossLevel = actPrgInfBlk.AudioLevel.CrossLevel.Value,
                MicrophoneAttenuation = actPrgInfBlk.AudioLevel.MicrophoneAttenuation.Value
            };
        }

        /// <summary>
        /// Creates the operation time object from the operation time block.
        /// </summary>
        /// <param name="actPrgInfBlk">The active program info block.</param>
        /// <returns>The operation time object.</returns>
        private OperationTime GetOperationTime(ref ActiveProgramInfoBlock actPrgInfBlk)
        {
            return new OperationTime
            {
                OperationTimeValue = actPrgInfBlk.OperationTime.OperationTime.Value
            };
        }

        /// <summary>
        /// Creates the tele audiology object from the tele audiology block.
        /// </summary>
        /// <param name="actPrgInfBlk">The active program info block.</param>
        /// <returns>The tele audiology object.</returns>
        private TeleAudiology GetTeleAudiology(ref ActiveProgramInfoBlock actPrgInfBlk)
        {
            return new TeleAudiology
            {
                GainBand1 = actPrgInfBlk.TeleAudiology.GainBand1.Value,
                GainBand2 = actPrgInfBlk.TeleAudiology.GainBand2.Value,
                GainBand3 = actPrgInfBlk.TeleAudiology.GainBand3.Value,
                GainBand4 = actPrgInfBlk.TeleAudiology.GainBand4.Value
            };
        }

        /// <summary>
        /// Creates the arc address object from the arc address block.
        /// </summary>
        /// <param name="actPrgInfBlk">The active program info block.</param>
        /// <returns>The arc address object.</returns>
        private DataStructures.D10.V6.Arc GetArcAddress(ref ActiveProgramInfoBlock actPrgInfBlk)
        {
            return new DataStructures.D10.V6.Arc
            {
                ArcAddress = actPrgInfBlk.ArcBlock.ArcAddress.Value
            };
        }
        
        /// <summary>
        /// Parses the user control information block bit fields into it's correct types.
        /// </summary>
        /// <param name="actPrgInfoBlk">The active program info block.</param>
        private void ParseUserControlData(ref ActiveProgramInfoBlock actPrgInfoBlk)
        {
            // Each field is read from its own block's ByteArray, not from the whole answer. The
            // bit position of each field comes from the field object that is passed in.
            actPrgInfoBlk.UserControl.CurrentVcPosition = _answerParserUtils.GetBlockInt(actPrgInfoBlk.UserControl.CurrentVcPosition, actPrgInfoBlk.UserControl.ByteArray);
            actPrgInfoBlk.UserControl.CurrentProgram = _answerParserUtils.GetBlockInt(actPrgInfoBlk.UserControl.CurrentProgram, actPrgInfoBlk.UserControl.ByteArray);
            actPrgInfoBlk.UserControl.StandBy = _answerParserUtils.GetBlockBool(actPrgInfoBlk.UserControl.StandBy, actPrgInfoBlk.UserControl.ByteArray);
            actPrgInfoBlk.UserControl.SoundBalance = _answerParserUtils.GetBlockInt(actPrgInfoBlk.UserControl.SoundBalance, actPrgInfoBlk.UserControl.ByteArray);
            actPrgInfoBlk.UserControl.AudioShoeDetected = _answerParserUtils.GetBlockBool(actPrgInfoBlk.UserControl.AudioShoeDetected, actPrgInfoBlk.UserControl.ByteArray);
            actPrgInfoBlk.UserControl.TCoilDetected = _answerParserUtils.GetBlockBool(actPrgInfoBlk.UserControl.TCoilDetected, actPrgInfoBlk.UserControl.ByteArray);
            actPrgInfoBlk.UserControl.TinnitusVc = _answerParserUtils.GetBlockInt(actPrgInfoBlk.UserControl.TinnitusVc, actPrgInfoBlk.UserControl.ByteArray);
            actPrgInfoBlk.UserControl.IntelliZoom = _answerParserUtils.GetBlockInt(actPrgInfoBlk.UserControl.IntelliZoom, actPrgInfoBlk.UserControl.ByteArray);
            actPrgInfoBlk.UserControl.ReceiverMuted = _answerParserUtils.GetBlockBool(actPrgInfoBlk.UserControl.ReceiverMuted, actPrgInfoBlk.UserControl.ByteArray);
            actPrgInfoBlk.UserControl.MicMuted = _answerParserUtils.GetBlockBool(actPrgInfoBlk.UserControl.MicMuted, actPrgInfoBlk.UserControl.ByteArray);
            actPrgInfoBlk.UserControl.Slnf = _answerParserUtils.GetBlockInt(actPrgInfoBlk.UserControl.Slnf, actPrgInfoBlk.UserControl.ByteArray);
            actPrgInfoBlk.UserControl.Nele = _answerParserUtils.GetBlockBool(actPrgInfoBlk.UserControl.Nele, actPrgInfoBlk.UserControl.ByteArray);
        }

        /// <summary>
        /// Parses the power management information block bit fields into it's correct types.
        /// </summary>
        /// <param name="actPrgInfoBlk">The active program info block.</param>
        private void ParsePowerManagementData(ref ActiveProgramInfoBlock actPrgInfoBlk)
        {
            actPrgInfoBlk.PowerManagement.BatteryStatus = _answerParserUtils.GetBlockInt(actPrgInfoBlk.PowerManagement.BatteryStatus, actPrgInfoBlk.PowerManagement.ByteArray);
            actPrgInfoBlk.PowerManagement.LowBatteryInterval = _answerParserUtils.GetBlockInt(actPrgInfoBlk.PowerManagement.LowBatteryInterval, actPrgInfoBlk.PowerManagement.ByteArray);
            actPrgInfoBlk.PowerManagement.PowerOnDelay = _answerParserUtils.GetBlockInt(actPrgInfoBlk.PowerManagement.PowerOnDelay, actPrgInfoBlk.PowerManagement.ByteArray);
        }

        /// <summary>
        /// Parses the classifier information block bit fields into it's correct types.
        /// </summary>
        /// <param name="actPrgInfoBlk">The active program info block.</param>
        private void ParseClassifierData(ref ActiveProgramInfoBlock actPrgInfoBlk)
        {
            actPrgInfoBlk.Classifier.Fb4HData = _answerParserUtils.GetBlockBool(actPrgInfoBlk.Classifier.Fb4HData, actPrgInfoBlk.Classifier.ByteArray);
        }

        /// <summary>
        /// Parses the audiostreamingsource information block bit fields into it's correct types.
        /// </summary>
        /// <param name="actPrgInfoBlk">The active program info block.</param>
        private void ParseActiveAudioStreamingSourceData(ref ActiveProgramInfoBlock actPrgInfoBlk)
        {
            actPrgInfoBlk.AudioStreamingSources.AudioStreamingSource = _answerParserUtils.GetBlockInt(actPrgInfoBlk.AudioStreamingSources.AudioStreamingSource, actPrgInfoBlk.AudioStreamingSources.ByteArray);
        }

        /// <summary>
        /// Parses the system sounds information block bit fields into it's correct types.
        /// </summary>
        /// <param name="actPrgInfoBlk">The active program info block.</param>
        private void ParseSystemSoundsData(ref ActiveProgramInfoBlock actPrgInfoBlk)
        {
            actPrgInfoBlk.SystemSounds.HpChange = _answerParserUtils.GetBlockBool(actPrgInfoBlk.SystemSounds.HpChange, actPrgInfoBlk.SystemSounds.ByteArray);
            actPrgInfoBlk.SystemSounds.PowerOnOff = _answerParserUtils.GetBlockBool(actPrgInfoBlk.SystemSounds.PowerOnOff, actPrgInfoBlk.SystemSounds.ByteArray);
            actPrgInfoBlk.SystemSounds.VcScChange = _answerParserUtils.GetBlockBool(actPrgInfoBlk.SystemSounds.VcScChange, actPrgInfoBlk.SystemSounds.ByteArray);
            actPrgInfoBlk.SystemSounds.VcScDefault = _answerParserUtils.GetBlockBool(actPrgInfoBlk.SystemSounds.VcScDefault, actPrgInfoBlk.SystemSounds.ByteArray);
            actPrgInfoBlk.SystemSounds.IZoomUpDownLimit = _answerParserUtils.GetBlockBool(actPrgInfoBlk.SystemSounds.IZoomUpDownLimit, actPrgInfoBlk.SystemSounds.ByteArray);
            actPrgInfoBlk.SystemSounds.VcScUpDownLimit = _answerParserUtils.GetBlockBool(actPrgInfoBlk.SystemSounds.VcScUpDownLimit, actPrgInfoBlk.SystemSounds.ByteArray);
            actPrgInfoBlk.SystemSounds.LowBattery = _answerParserUtils.GetBlockBool(actPrgInfoBlk.SystemSounds.LowBattery, actPrgInfoBlk.SystemSounds.ByteArray);
            actPrgInfoBlk.SystemSounds.Loudness = _answerParserUtils.GetBlockInt(actPrgInfoBlk.SystemSounds.Loudness, actPrgInfoBlk.SystemSounds.ByteArray);
        }

        /// <summary>
        /// Parses the audiolevels information block bit fields into it's correct types.
        /// </summary>
        /// <param name="actPrgInfoBlk">The active program info block.</param>
        private void ParseAudioLevelsData(ref ActiveProgramInfoBlock actPrgInfoBlk)
        {
			// The V5 parser fills its own block in place. The V6 audio level values are then taken
			// from the V5 fields and bytes, which means the V6 audio level layout follows V5.
			_activeProgramInfoParserV5.ParseAudioLevelsData(ref _activeProgramInfoBlockV5);

			// The V5 field and the V5 byte array are both passed, so the field position and the
			// data come from the same layout.
			actPrgInfoBlk.AudioLevel.CrossLevel = _answerParserUtils.GetBlockInt(_activeProgramInfoBlockV5.AudioLevel.CrossLevel, _activeProgramInfoBlockV5.AudioLevel.ByteArray);
			actPrgInfoBlk.AudioLevel.MicrophoneAttenuation = _answerParserUtils.GetBlockInt(_activeProgramInfoBlockV5.AudioLevel.MicrophoneAttenuation, _activeProgramInfoBlockV5.AudioLevel.ByteArray);
        }

        /// <summary>
        /// Parses the OperationTime information block bit fields into it's correct types.
        /// </summary>
        /// <param name="actPrgInfoBlk">The active program info block.</param>
        private void ParseOperationTimeData(ref ActiveProgramInfoBlock actPrgInfoBlk)
        {
			// As with audio levels, operation time is parsed through the V5 block and then copied
			// into the V6 block.
			_activeProgramInfoParserV5.ParseOperationTimeData(ref _activeProgramInfoBlockV5);

			actPrgInfoBlk.OperationTime.OperationTime = _answerParserUtils.GetBlockInt(_activeProgramInfoBlockV5.OperationTime.OperationTime, _activeProgramInfoBlockV5.OperationTime.ByteArray);
        }

        /// <summary>
        /// Parses the TeleAudiology information block bit fields into it's correct types.
        /// </summary>
        /// <param name="actPrgInfoBlk">The active program info block.</param>
        private void ParseTeleAudiologyData(ref ActiveProgramInfoBlock actPrgInfoBlk)
        {
            actPrgInfoBlk.TeleAudiology.GainBand1 = _answerParserUtils.GetBlockInt(actPrgInfoBlk.TeleAudiology.GainBand1, actPrgInfoBlk.TeleAudiology.ByteArray);
            actPrgInfoBlk.TeleAudiology.GainBand2 = _answerParserUtils.GetBlockInt(actPrgInfoBlk.TeleAudiology.GainBand2, actPrgInfoBlk.TeleAudiology.ByteArray);
            actPrgInfoBlk.TeleAudiology.GainBand3 = _answerParserUtils.GetBlockInt(actPrgInfoBlk.TeleAudiology.GainBand3, actPrgInfoBlk.TeleAudiology.ByteArray);
            actPrgInfoBlk.TeleAudiology.GainBand4 = _answerParserUtils.GetBlockInt(actPrgInfoBlk.TeleAudiology.GainBand4, actPrgInfoBlk.TeleAudiology.ByteArray);
        }

        /// <summary>
        /// Parses the Arc information block bit fields into it's correct types.
        /// </summary>
        /// <param name="actPrgInfoBlk">The active program info block.</param>
        private void ParseArcAddressData(ref ActiveProgramInfoBlock actPrgInfoBlk)
        {
            // The ARC address is read as a single integer from the ARC block bytes.
            actPrgInfoBlk.ArcBlock.ArcAddress = _answerParserUtils.GetBlockInt(actPrgInfoBlk.ArcBlock.ArcAddress, actPrgInfoBlk.ArcBlock.ByteArray);
        }

        /// <summary>
        /// Converts the SLNF value from the active program info to the value used by the 
        /// consumer application.
        /// </summary>
        /// <param name="slnf">The SLNF value from the active program info.</param>
        /// <returns>The value used by the consumer application.</returns>
        private int SetSlnfStates(int slnf)
        {
            //NOTE only for this hearing instrument

            // 15 (LSS_OFF) == 0 
            // 11 (LSS_LEFT_SIDE_ON) == 1
            // 13 (LSS_LEFT_SIDE_STREAMING_ON) == 2
            // 12 (LSS_RIGHT_SIDE_ON) == 3
            // 14 (LSS_RIGHT_SIDE_STREAMING_ON) == 4
            switch (slnf)
            {
                // Inputs 0 to 4 map to the device values 15, 11, 13, 12 and 14. For example, 2
                // gives 13. A device value 11 to 15 is already what the consumer reads, so it is
                // kept as it is.
                case 0:
                    return 15;
                case 1:
                    return 11;
                case 2:
                    return 13;
                case 3:
                    return 12;
                case 4:
                    return 14;
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    return slnf;
                // Any other value falls back to 0.
                default:
                    return 0;
            }
        }
    }
}
