/*
 * Turns hearing-instrument service replies into values handed back as object, except the
 * configuration, which comes back as a ConfigFile. Most methods follow one shape: pass the raw
 * bytes to AnswerParserUtils, log the result and return it. Active-program and configuration
 * decoding are handed to parsers obtained from factories on every call. The configuration parser
 * is picked from PairingType.BluetoothLE and the firmware revision as it stands in the device
 * information manager at that moment. Only AnswerParserException is caught and rewrapped with the
 * method name, so other exception types reach the caller unchanged.
 */
using BluetoothLE.Core.BusinessLayer.AnswerParser.ActiveProgramInfoParser;
using BluetoothLE.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.AnswerParser;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DataStructures;
using Foundation.Core.BusinessLayer.Logger;

namespace BluetoothLE.Core.BusinessLayer.AnswerParser
{
    /// <summary>
    /// Parses the hearing-instrument service replies; the configuration and active-program decoding
    /// depend on the firmware revision stored in the device information manager.
    /// </summary>
    public class TaltalinHiServiceParser
    {
        private const string LogTag = "TaltalinHiServiceParser";

        private readonly ActiveProgramInfoFactory _activeProgramInfoFactory;
        private readonly AnswerParserUtils _answerParserUtils;
        /// <summary>
        /// This field holds the factory passed in as configFileParserFactory; the parsers it
        /// returns decode the reply through ParseConfigRegisters.
        /// </summary>
        private readonly ConfigFileParserFactory _configRegisterParserFactory;
        /// <summary>
        /// The manager is only read, inside ParseConfigFile, and is never written by this class.
        /// </summary>
        private readonly IDeviceInformationManager _deviceInformationManager;

        public TaltalinHiServiceParser(
            AnswerParserUtils answerParserUtils,
            ActiveProgramInfoFactory activeProgramInfoFactory,
            ConfigFileParserFactory configFileParserFactory, 
            IDeviceInformationManager deviceInformationManager)
        {
            _answerParserUtils = answerParserUtils;
            _activeProgramInfoFactory = activeProgramInfoFactory;
            _configRegisterParserFactory = configFileParserFactory;
            _deviceInformationManager = deviceInformationManager;
        }

        /// <summary>
        /// There is no try/catch here, so any exception from the factory or the chosen parser
        /// reaches the caller without the method-name wrapper the other methods add.
        /// </summary>
        public object ParseActiveProgramInfo(byte[] answerData)
        {
            // A new parser is picked on every call, so a firmware revision that changes between
            // calls is picked up.
            return _activeProgramInfoFactory.GetActiveProgramInfoParser().ParseActiveProgramInfo(answerData);
        }

        /// <summary>
        /// This is the only method with a typed return, so callers get a ConfigFile without
        /// casting.
        /// </summary>
        public ConfigFile ParseConfigFile(byte[] answerData)
        {
            try
            {
                // The firmware revision has to be known before this runs, because it chooses which
                // configuration layout is used.
                var configFile = _configRegisterParserFactory.GetConfigFileParser(PairingType.BluetoothLE, _deviceInformationManager.FirmwareRevision)
                    .ParseConfigRegisters(answerData);
                // string.Format uses the ConfigFile's ToString for the logged text.
                Log.Message(string.Format("{0} Parsed ConfigFile = {1}", LogTag, configFile));
                return configFile;
            }
            catch (AnswerParserException e)
            {
                // The original exception is kept as the inner exception, so the cause stays in the
                // chain under the method name.
                throw new AnswerParserException("ParseConfigFile() throwed an AnswerParserException", e);
            }
        }

        public object ParseEar(byte[] answerData)
        {
            try
            {
                // The ear side arrives as an integer value and is narrowed to int here.
                var ear = (int) _answerParserUtils.ByteArrayToInt(answerData);
                Log.Message(string.Format("{0} ParsedEar = {1}",LogTag,ear));
                // The int is boxed into the object return, so callers must unbox it as int.
                return ear;
            }
            catch (AnswerParserException e)
            {
                throw new AnswerParserException("ParseEar() throwed an AnswerParserException", e);
            }
        }


        public object ParseHiId(byte[] answerData)
        {
            try
            {
                // The instrument id and the partner id below are decoded the same way; the two
                // methods differ only in their log and error text.
                var hiid = _answerParserUtils.ByteArrayToString(answerData);
                Log.Message( string.Format("{0} ParseHiId = {1}",LogTag,hiid));
                return hiid;
            }
            catch (AnswerParserException e)
            {
                throw new AnswerParserException("ParseHiId() throwed an AnswerParserException", e);
            }
        }

        public object ParsePartnerHiId(byte[] answerData)
        {
            try
            {
                var partnerHIid = _answerParserUtils.ByteArrayToString(answerData);
                Log.Message(string.Format("{0} ParsePartnerHiId = {1}", LogTag, partnerHIid));
                return partnerHIid;
            }
            catch (AnswerParserException e)
            {
                throw new AnswerParserException("ParsePartnerHiId() throwed an AnswerParserException", e);
            }
        }

        /// <summary>
        /// The checksum stays in the type that ByteArrayToInt returns and is not narrowed to int.
        /// </summary>
        public object ParseCrc(byte[] answerData)
        {
            try
            {
                var crc = _answerParserUtils.ByteArrayToInt(answerData);
                Log.Message(string.Format("{0} ParseCrc = {1}",LogTag,crc));
                return crc;
            }
            catch (AnswerParserException e)
            {
                throw new AnswerParserException("ParseCrc() throwed an AnswerParserException", e);
            }
        }

        public object ParseObleVolume(byte[] answerData)
        {
            try
            {
                // The volume flag is decoded as a bool, so callers must unbox the object result as
                // bool.
                var obleVolume = _answerParserUtils.ByteArrayToBool(answerData);
                Log.Message(string.Format("{0} ParseObleVolume = {1}",LogTag,obleVolume));
                return obleVolume;
            }
            catch (AnswerParserException e)
            {
                throw new AnswerParserException("ParseObleVolume() throwed an AnswerParserException", e);
            }
        }
    }
}
