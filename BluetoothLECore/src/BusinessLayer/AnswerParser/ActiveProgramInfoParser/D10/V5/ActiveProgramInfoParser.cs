/*
 * Turns a D10 version 5 active program info answer into the consumer ActiveProgramInfo model. The
 * answer bytes are reversed in place, sliced into one byte block per section by
 * AnswerParserUtils.GetByteBlock, and each block's fields are converted from its own ByteArray
 * with GetBlockInt or GetBlockBool. The converted fields are copied into a firmware 5 model, then
 * a few values are adjusted: the volume position goes through FirmwareVolumeTuning, the tinnitus
 * volume is mirrored and signed gain bands are converted. Finally, everything is copied into the
 * consumer type and logged. The two helpers come either from the registering constructor or from
 * the Autofac container, and every parse step needs both of them set.
 */
using Autofac;
using BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5;
using BluetoothLE.Core.BusinessLayer.Manager;
using Foundation.Core.BusinessLayer.AnswerParser;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.Logger;
using System;

namespace BluetoothLE.Core.BusinessLayer.AnswerParser.ActiveProgramInfoParser.D10.V5
{
	/// <summary>
	/// This class parses the ProgramInfoBlock coming from the device into
	/// a ActiveProgramInfo class.
	/// This class is specialized for firmware D10 version 5; the version 6 parser reads its audio
	/// level and operation time fields through this one.
	/// </summary>
	public class ActiveProgramInfoParser : IActiveProgramInfoParser
    {
        /// <summary>
        /// Prefix put before every message this parser writes with Log.Message.
        /// </summary>
        private const string LogTag = "ActiveProgramInfoParser";
		/// <summary>
		/// Set by either constructor; every parse step goes through it to cut blocks and convert
		/// fields.
		/// </summary>
		private AnswerParserUtils _answerParserUtils;
		/// <summary>
		/// Used only for the volume position, after the blocks have been converted to plain model
		/// values.
		/// </summary>
		private FirmwareVolumeTuning _firmwareVolumeTuning;

        /// <summary>
        /// Parameterless constructor used during deserializing.
        /// </summary>
        public ActiveProgramInfoParser()
        {
            // Both fields are filled from the container here, so an instance made by
            // deserialization can parse straight away.
            ResolveContainerObjects();
        }

        /// <summary>
        /// This constructor is used during registration.
        /// </summary>
        /// <param name="utils">Utilities to fill the objects with the ANSWER fields.</param>
		public ActiveProgramInfoParser(AnswerParserUtils utils, FirmwareVolumeTuning firmwareVolumeTuning)
        {
            // Stored as given, without checks; both arguments are used on every
            // ParseActiveProgramInfo call.
            _answerParserUtils = utils;
			_firmwareVolumeTuning = firmwareVolumeTuning;
        }

		/// <summary>
		/// The caller's array is reversed in place and stays reversed after the call, so passing
		/// the same array twice parses the bytes in opposite orders.
		/// </summary>
		public DataStructures.ActiveProgramInfo.ActiveProgramInfo ParseActiveProgramInfo(byte[] answerData)
        {
            // Only AnswerParserException is caught and wrapped; any other exception from the
            // slicing, conversion or volume tuning reaches the caller unchanged.
            try
            {
				// The active program info is transmitted as little endian.
				// To change the order it is reversed before the bit conversion.
                Array.Reverse(answerData);

                //Generating InfoBlocks from ANSWER
                var activeProgramInfoBlock = GetActiveProgramInfoBlocks(answerData);
                //Converting the result fields back to the correct type
                ParseActiveProgramInfoBlock(ref activeProgramInfoBlock);
                //Adding unit to the infoblocks
                var activeProgramInfo = GetActiveProgramInfo(activeProgramInfoBlock);
				// Takes the raw position and the receiver mute flag from the model and replaces
				// the position with the tuned level. It relies on ReceiverMuted already being
				// converted, so it has to come after GetActiveProgramInfo.
				activeProgramInfo.UserControl.CurrentVcPosition = _firmwareVolumeTuning.GetVolumeLevel(activeProgramInfo.UserControl.CurrentVcPosition, activeProgramInfo.UserControl.ReceiverMuted);
                // Mirrors the value around 15: a raw 3 becomes 12, a raw 15 becomes 0 and a raw 0
                // becomes 15.
                activeProgramInfo.UserControl.TinnitusVc = 15 - activeProgramInfo.UserControl.TinnitusVc;
                // The gain bands are changed in place on the model's TeleAudiology object, so the
                // consumer copy below receives the converted values.
                HandleTeleAudiologyUnsignedValue(activeProgramInfo.TeleAudiology);

                // The copy and the log run after all the adjustments, so both show the final
                // values rather than the raw fields.
                var consumerActiveProgramInfo = GetConsumerActiveProgramInfo(activeProgramInfo);
                Log.Message($"{LogTag} {consumerActiveProgramInfo}");

                return consumerActiveProgramInfo;
            }
            catch (AnswerParserException e)
            {
                // The caught exception is kept as the inner exception, so the original message and
                // stack trace still reach the caller.
                throw new AnswerParserException("ParseActiveProgramInfo() throwed an AnswerParserException", e);
            }
        }

        /// <summary>
        /// This function creates InfoBlocks and extracts the correct data from the (reversed)
        /// ANSWER data.
        /// </summary>
        /// <param name="answerData">The full answerData.</param>
        /// <returns>The created ActiveProgramInfoBlock.</returns>
        public ActiveProgramInfoBlock GetActiveProgramInfoBlocks(byte[] answerData)
        {
            // Each block starts from its default instance, and only GetByteBlock gives it bytes.
            var activeProgramInfo = new ActiveProgramInfoBlock();

            // Each call receives the block's current instance and the whole reversed answer, and
            // its result is cast back to the block type. Every block is cut from the same array,
            // so the reversal done by the caller must come first.
            activeProgramInfo.UserControl = (UserControlBlock)_answerParserUtils.GetByteBlock(activeProgramInfo.UserControl, answerData);
            activeProgramInfo.PowerManagement = (PowerManagementBlock)_answerParserUtils.GetByteBlock(activeProgramInfo.PowerManagement, answerData);
            activeProgramInfo.Classifier = (ClassifierBlock)_answerParserUtils.GetByteBlock(activeProgramInfo.Classifier, answerData);
            activeProgramInfo.AudioStreamingSources = (AudioStreamingSourcesBlock)_answerParserUtils.GetByteBlock(activeProgramInfo.AudioStreamingSources, answerData);
            activeProgramInfo.SystemSounds = (SystemSoundsBlock)_answerParserUtils.GetByteBlock(activeProgramInfo.SystemSounds, answerData);
            activeProgramInfo.Finetuning = (FineTuningBlock)_answerParserUtils.GetByteBlock(activeProgramInfo.Finetuning, answerData);
            activeProgramInfo.AudioLevel = (AudioLevelsBlock)_answerParserUtils.GetByteBlock(activeProgramInfo.AudioLevel, answerData);
            activeProgramInfo.OperationTime = (OperationTimeBlock)_answerParserUtils.GetByteBlock(activeProgramInfo.OperationTime, answerData);
            activeProgramInfo.TeleAudiology = (TeleAudiologyBlock)_answerParserUtils.GetByteBlock(activeProgramInfo.TeleAudiology, answerData);

            return activeProgramInfo;
        }

        /// <summary>
        /// Parses the audiolevels information block bit fields into it's correct types.
        /// </summary>
        public void ParseAudioLevelsData(ref ActiveProgramInfoBlock actPrgInfoBlk)
        {
            // The fields are converted from the block's own ByteArray, not the full answer, so
            // GetActiveProgramInfoBlocks must have filled AudioLevel before this runs.
            actPrgInfoBlk.AudioLevel.CrossLevel = _answerParserUtils.GetBlockInt(actPrgInfoBlk.AudioLevel.CrossLevel, actPrgInfoBlk.AudioLevel.ByteArray);
            actPrgInfoBlk.AudioLevel.MicrophoneAttenuation = _answerParserUtils.GetBlockInt(actPrgInfoBlk.AudioLevel.MicrophoneAttenuation, actPrgInfoBlk.AudioLevel.ByteArray);
        }

        /// <summary>
        /// Parses the OperationTime information block bit fields into it's correct types.
        /// </summary>
        public void ParseOperationTimeData(ref ActiveProgramInfoBlock actPrgInfoBlk)
        {
            // Same rule as the audio levels: this reads only the OperationTime block's ByteArray,
            // which must already have been cut from the answer.
            actPrgInfoBlk.OperationTime.OperationTime = _answerParserUtils.GetBlockInt(actPrgInfoBlk.OperationTime.OperationTime, actPrgInfoBlk.OperationTime.ByteArray);
        }

        /// <summary>
        /// Converts the ANSWER data fields of all blocks to the corresponding values.
        /// </summary>
        private void ParseActiveProgramInfoBlock(ref ActiveProgramInfoBlock actPrgInfoBlk)
        {
            // Every field of a block is converted from that block's ByteArray, and the converted
            // result is written back to the same field it was described by.
            var userControl = actPrgInfoBlk.UserControl;
            var bytes = userControl.ByteArray;
            userControl.CurrentVcPosition = _answerParserUtils.GetBlockInt(userControl.CurrentVcPosition, bytes);
            userControl.CurrentProgram = _answerParserUtils.GetBlockInt(userControl.CurrentProgram, bytes);
            // Flag fields go through GetBlockBool and numeric fields through GetBlockInt; a new
            // field must use the matching call or its Value will not fit the model's property.
            userControl.StandBy = _answerParserUtils.GetBlockBool(userControl.StandBy, bytes);
            userControl.SoundBalance = _answerParserUtils.GetBlockInt(userControl.SoundBalance, bytes);
            userControl.AudioShoeDetected = _answerParserUtils.GetBlockBool(userControl.AudioShoeDetected, bytes);
            userControl.TCoilDetected = _answerParserUtils.GetBlockBool(userControl.TCoilDetected, bytes);
            userControl.MixMode = _answerParserUtils.GetBlockInt(userControl.MixMode, bytes);
            userControl.TinnitusVc = _answerParserUtils.GetBlockInt(userControl.TinnitusVc, bytes);
            userControl.IntelliZoom = _answerParserUtils.GetBlockInt(userControl.IntelliZoom, bytes);
            userControl.ReceiverMuted = _answerParserUtils.GetBlockBool(userControl.ReceiverMuted, bytes);
            userControl.MicMuted = _answerParserUtils.GetBlockBool(userControl.MicMuted, bytes);

            var power = actPrgInfoBlk.PowerManagement;
            power.BatteryStatus = _answerParserUtils.GetBlockInt(power.BatteryStatus, power.ByteArray);
            power.LowBatteryInterval = _answerParserUtils.GetBlockInt(power.LowBatteryInterval, power.ByteArray);

            var classifier = actPrgInfoBlk.Classifier;
            classifier.Fb4HData = _answerParserUtils.GetBlockBool(classifier.Fb4HData, classifier.ByteArray);
            classifier.Classifier = _answerParserUtils.GetBlockInt(classifier.Classifier, classifier.ByteArray);

            var streaming = actPrgInfoBlk.AudioStreamingSources;
            streaming.AudioStreamingSource = _answerParserUtils.GetBlockInt(streaming.AudioStreamingSource, streaming.ByteArray);

            var sounds = actPrgInfoBlk.SystemSounds;
            sounds.HpChange = _answerParserUtils.GetBlockBool(sounds.HpChange, sounds.ByteArray);
            sounds.PowerOnOff = _answerParserUtils.GetBlockBool(sounds.PowerOnOff, sounds.ByteArray);
            sounds.VcScChange = _answerParserUtils.GetBlockBool(sounds.VcScChange, sounds.ByteArray);
            sounds.VcScDefault = _answerParserUtils.GetBlockBool(sounds.VcScDefault, sounds.ByteArray);
            sounds.IZoomUpDownLimit = _answerParserUtils.GetBlockBool(sounds.IZoomUpDownLimit, sounds.ByteArray);
            sounds.VcScUpDownLimit = _answerParserUtils.GetBlockBool(sounds.VcScUpDownLimit, sounds.ByteArray);
            sounds.LowBattery = _answerParserUtils.GetBlockBool(sounds.LowBattery, sounds.ByteArray);

            var fineTuning = actPrgInfoBlk.Finetuning;
            fineTuning.Gain = _answerParserUtils.GetBlockInt(fineTuning.Gain, fineTuning.ByteArray);
            fineTuning.SoundBalance = _answerParserUtils.GetBlockInt(fineTuning.SoundBalance, fineTuning.ByteArray);

            // The audio level and operation time conversions are shared with the public helpers
            // above, so a change there also changes this full parse.
            ParseAudioLevelsData(ref actPrgInfoBlk);
            ParseOperationTimeData(ref actPrgInfoBlk);

            // The gain bands are converted here as plain integers. Signed values are only detected
            // later, by HandleTeleAudiologyUnsignedValue, after the copy into the model.
            var tele = actPrgInfoBlk.TeleAudiology;
            tele.GainBand1 = _answerParserUtils.GetBlockInt(tele.GainBand1, tele.ByteArray);
            tele.GainBand2 = _answerParserUtils.GetBlockInt(tele.GainBand2, tele.ByteArray);
            tele.GainBand3 = _answerParserUtils.GetBlockInt(tele.GainBand3, tele.ByteArray);
            tele.GainBand4 = _answerParserUtils.GetBlockInt(tele.GainBand4, tele.ByteArray);
        }

        /// <summary>
        /// Creates the active program info object from the parsed active program info block.
        /// </summary>
        private ActiveProgramInfo GetActiveProgramInfo(ActiveProgramInfoBlock blk)
        {
            // Reads the Value of every converted field, so this must run after
            // ParseActiveProgramInfoBlock. The streaming source integer is cast to the enum
            // without a range check, so an unknown number is kept as an unnamed enum value.
            return new ActiveProgramInfo
            {
                UserControl = new UserControl
                {
                    CurrentVcPosition = blk.UserControl.CurrentVcPosition.Value,
                    CurrentProgram = blk.UserControl.CurrentProgram.Value,
                    StandBy = blk.UserControl.StandBy.Value,
                    SoundBalance = blk.UserControl.SoundBalance.Value,
                    AudioShoeDetected = blk.UserControl.AudioShoeDetected.Value,
                    TCoilDetected = blk.UserControl.TCoilDetected.Value,
                    MixMode = blk.UserControl.MixMode.Value,
                    TinnitusVc = blk.UserControl.TinnitusVc.Value,
                    IntelliZoom = blk.UserControl.IntelliZoom.Value,
                    ReceiverMuted = blk.UserControl.ReceiverMuted.Value,
                    MicMuted = blk.UserControl.MicMuted.Value
                },
                PowerManagement = new PowerManagement
                {
                    BatteryStatus = blk.PowerManagement.BatteryStatus.Value,
                    LowBatteryInterval = blk.PowerManagement.LowBatteryInterval.Value
                },
                Classifier = new Classifier
                {
                    ClassifierValue = blk.Classifier.Classifier.Value,
                    Fb4HNewData = blk.Classifier.Fb4HData.Value
                },
                AudioStreamingSource = new AudioStreamingSource
                {
                    AudioStreamingSourceValue = (EnumAudioStreamingSource)blk.AudioStreamingSources.AudioStreamingSource.Value
                },
                SystemSounds = new SystemSounds
                {
                    HpChange = blk.SystemSounds.HpChange.Value,
                    PowerOnOff = blk.SystemSounds.PowerOnOff.Value,
                    VcScChange = blk.SystemSounds.VcScChange.Value,
                    VcScUpDownLimit = blk.SystemSounds.VcScUpDownLimit.Value,
                    VcScDefault = blk.SystemSounds.VcScDefault.Value,
                    IzoomUpDownLimit = blk.SystemSounds.IZoomUpDownLimit.Value,
                    LowBattery = blk.SystemSounds.LowBattery.Value
                },
                FineTuning = new FineTuning
                {
                    Gain = blk.Finetuning.Gain.Value,
                    SoundBalance = blk.Finetuning.SoundBalance.Value
                },
                AudioLevel = new AudioLevels
                {
                    CrossLevel = blk.AudioLevel.CrossLevel.Value,
                    MicrophoneAttenuation = blk.AudioLevel.MicrophoneAttenuation.Value
                },
                OperationTime = new OperationTime
                {
                    OperationTimeValue = blk.OperationTime.OperationTime.Value
                },
                TeleAudiology = new TeleAudiology
                {
                    GainBand1 = blk.TeleAudiology.GainBand1.Value,
                    GainBand2 = blk.TeleAudiology.GainBand2.Value,
                    GainBand3 = blk.TeleAudiology.GainBand3.Value,
                    GainBand4 = blk.TeleAudiology.GainBand4.Value
                }
            };
        }

        /// <summary>
        /// A gain band value above 15 is a two's complement encoding and converted by
        /// AnswerParserUtils, as in the version 6 parser.
        /// </summary>
        private void HandleTeleAudiologyUnsignedValue(TeleAudiology teleAudiology)
        {
            // Values from 0 to 15 stay as they are; a band of 16 or more, for example 20, is
            // passed through the two's complement conversion. Each band is checked on its own, so
            // bands can be mixed.
            if (teleAudiology.GainBand1 > 15)
                teleAudiology.GainBand1 = _answerParserUtils.ConvertTwosComplementToUnsignedInteger(teleAudiology.GainBand1);
            if (teleAudiology.GainBand2 > 15)
                teleAudiology.GainBand2 = _answerParserUtils.ConvertTwosComplementToUnsignedInteger(teleAudiology.GainBand2);
            if (teleAudiology.GainBand3 > 15)
                teleAudiology.GainBand3 = _answerParserUtils.ConvertTwosComplementToUnsignedInteger(teleAudiology.GainBand3);
            if (teleAudiology.GainBand4 > 15)
                teleAudiology.GainBand4 = _answerParserUtils.ConvertTwosComplementToUnsignedInteger(teleAudiology.GainBand4);
        }

        /// <summary>
        /// Copies the firmware 5 model into the consumer active program info.
        /// </summary>
        private DataStructures.ActiveProgramInfo.ActiveProgramInfo GetConsumerActiveProgramInfo(ActiveProgramInfo info)
        {
            // A field-by-field copy with no conversions. A field added to the firmware model must
            // be added here and in GetActiveProgramInfo, or it silently keeps its default in the
            // consumer object.
            return new DataStructures.ActiveProgramInfo.ActiveProgramInfo
            {
                UserControl = new DataStructures.ActiveProgramInfo.UserControl
                {
                    CurrentVcPosition = info.UserControl.CurrentVcPosition,
                    CurrentProgram = info.UserControl.CurrentProgram,
                    StandBy = info.UserControl.StandBy,
                    SoundBalance = info.UserControl.SoundBalance,
                    AudioShoeDetected = info.UserControl.AudioShoeDetected,
                    TCoilDetected = info.UserControl.TCoilDetected,
                    MixMode = info.UserControl.MixMode,
                    TinnitusVc = info.UserControl.TinnitusVc,
                    IntelliZoom = info.UserControl.IntelliZoom,
                    ReceiverMuted = info.UserControl.ReceiverMuted,
                    MicMuted = info.UserControl.MicMuted
                },
                PowerManagement = new DataStructures.ActiveProgramInfo.PowerManagement
                {
                    BatteryStatus = info.PowerManagement.BatteryStatus,
                    LowBatteryInterval = info.PowerManagement.LowBatteryInterval
                },
                Classifier = new DataStructures.ActiveProgramInfo.Classifier
                {
                    ClassifierValue = info.Classifier.ClassifierValue,
                    Fb4HNewData = info.Classifier.Fb4HNewData
                },
                AudioStreamingSource = new DataStructures.ActiveProgramInfo.AudioStreamingSource
                {
                    AudioStreamingSourceValue = info.AudioStreamingSource.AudioStreamingSourceValue
                },
                SystemSounds = new DataStructures.ActiveProgramInfo.SystemSounds
                {
                    HpChange = info.SystemSounds.HpChange,
                    PowerOnOff = info.SystemSounds.PowerOnOff,
                    VcScChange = info.SystemSounds.VcScChange,
                    VcScUpDownLimit = info.SystemSounds.VcScUpDownLimit,
                    VcScDefault = info.SystemSounds.VcScDefault,
                    IzoomUpDownLimit = info.SystemSounds.IzoomUpDownLimit,
                    LowBattery = info.SystemSounds.LowBattery
                },
                FineTuning = new DataStructures.ActiveProgramInfo.FineTuning
                {
                    Gain = info.FineTuning.Gain,
                    SoundBalance = info.FineTuning.SoundBalance
                },
                AudioLevel = new DataStructures.ActiveProgramInfo.AudioLevels
                {
                    CrossLevel = info.AudioLevel.CrossLevel,
                    MicrophoneAttenuation = info.AudioLevel.MicrophoneAttenuation
                },
                OperationTime = new DataStructures.ActiveProgramInfo.OperationTime
                {
                    OperationTimeValue = info.OperationTime.OperationTimeValue
                },
                TeleAudiology = new DataStructures.ActiveProgramInfo.TeleAudiology
                {
                    GainBand1 = info.TeleAudiology.GainBand1,
                    GainBand2 = info.TeleAudiology.GainBand2,
                    GainBand3 = info.TeleAudiology.GainBand3,
                    GainBand4 = info.TeleAudiology.GainBand4
                }
            };
        }

        /// <summary>
        /// Resolves the Autofac container.
        /// </summary>
        private void ResolveContainerObjects()
        {
            // The objects are resolved inside a short lifetime scope, and the instances are kept
            // in the fields after the scope is disposed at the end of the using block.
            using (var scope = AutofacContainer.IoCContainer.BeginLifetimeScope())
            {
                _answerParserUtils = scope.Resolve<AnswerParserUtils>();
				_firmwareVolumeTuning = scope.Resolve<FirmwareVolumeTuning>();
            }
        }
    }
}
