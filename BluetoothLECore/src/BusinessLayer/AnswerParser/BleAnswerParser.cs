/*
 * Sends a raw characteristic answer to the parser registered for its UUID and returns the parsed
 * result as object. The constructor stores the injected service parsers, then builds a dictionary
 * from upper-case UUID strings to their parse methods. Parse upper-cases the incoming UUID, looks
 * it up and calls the matching delegate with the answer bytes. An unknown UUID or null data yields
 * null rather than an error. Callers must cast the result to whatever the chosen parser returns,
 * such as an int for battery level or a BondedDevice for the bonding characteristic.
 */
using System;
using System.Collections.Generic;

using Foundation.Core.BusinessLayer.Logger;
using Foundation.Core.BusinessLayer.AnswerParser;
using BluetoothLE.Core.BusinessLayer.AnswerParser.ActiveProgramInfoParser.D10.V5;

namespace BluetoothLE.Core.BusinessLayer.AnswerParser
{
    public class BleAnswerParser : IBleAnswerParser
    {
        #region Constants

        private const string LogTag = "BleAnswerParser";

        #endregion

        #region Members

        private readonly TaltalinHiServiceParser _taltalinHiServiceParser;
        private readonly DeviceInfoServiceParser _deviceInfoServiceParser;
        private readonly TerminalIoServiceParser _terminalIoServiceParser;        
        private readonly BatteryServiceParser _batteryServiceParser;
        /// <summary>
        /// Keys are written in upper case and Parse upper-cases its argument, so lookups ignore
        /// case only as long as every key stays upper case. The field is not readonly because
        /// CreateAnswerParserTable assigns it after construction starts.
        /// </summary>
        private Dictionary<string, Func<byte[], object>> _answerParserTable;  
        private readonly ConfigFileParserFactory _configFileParserFactory;
        private readonly Fb4HParser _fb4HParser;
        private readonly TaltalinBondingServiceParser _taltalinBondingServiceParser;

        #endregion

        #region Construction

        public BleAnswerParser(DeviceInfoServiceParser devInfoServiceParser,
                               TaltalinHiServiceParser taltalinHiServiceParser,                               
                               TerminalIoServiceParser terminalIoServiceParser,                               
                               BatteryServiceParser batteryServiceParser, ConfigFileParserFactory configFileParserFactory, 
                               Fb4HParser fb4HParser, 
                               TaltalinBondingServiceParser taltalinBondingServiceParser)
        {
            this._deviceInfoServiceParser = devInfoServiceParser;
            this._taltalinHiServiceParser = taltalinHiServiceParser;           
            this._terminalIoServiceParser = terminalIoServiceParser;           
            this._configFileParserFactory = configFileParserFactory;            
            this._batteryServiceParser = batteryServiceParser;            
            this._fb4HParser = fb4HParser;
            this._taltalinBondingServiceParser = taltalinBondingServiceParser;
            // Must come after all parser fields are assigned, because the table captures method
            // groups bound to those instances at the moment it is built.
            this.CreateAnswerParserTable();            
        }


        #endregion

        #region IAnswerParser

        /// <summary>
        /// Parse answer from different UUIDs. Assigns an specific parser depending on the UUID
        /// </summary>
        /// <param name="uuid">UUID from the device to which a command is being written</param>
        /// <param name="answerData">Answer data from a command </param>
        /// <returns></returns>
        public object Parse(string uuid, byte[] answerData)
        {
            Log.Message(string.Format("{0} Parse method called with UUID: {1}", LogTag, uuid));

            object parsedData = null;
            try
            {
                Func<byte[], object> answerParser;
                // TryGetValue leaves answerParser null on a miss. A null uuid fails earlier, at
                // ToUpper, with a NullReferenceException that neither catch below handles.
                this._answerParserTable.TryGetValue(uuid.ToUpper(), out answerParser);
                // An unknown UUID or null data skips the call and returns null, so callers must be
                // ready for a null result.
                if (answerParser != null && answerData!=null)
                {
                    // The parser runs inside the try, so an AnswerParserException it throws is
                    // logged and rethrown. An ArgumentNullException raised inside a parser is also
                    // caught below and reported as a missing parser for this UUID.
                    parsedData = answerParser(answerData);
                }                
            }
            catch (ArgumentNullException argumentException)
            {
                Log.Exception(argumentException);
                Log.Error(string.Format("{0} Parser method not found for UUID = {1}", LogTag, uuid));
                throw new AnswerParserException("Parser method not found for UUID = " + uuid, argumentException);
            }
            catch (AnswerParserException parserException)
            {
                Log.Exception(parserException);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
            

            return parsedData;
        }

        #endregion

        #region Private helper functions

        /// <summary>
        /// Creates a list which assign a method (parser) to each UUID
        /// </summary>
        private void CreateAnswerParserTable()
        {
            // Keys ending in 0000-1000-8000-00805F9B34FB are standard Bluetooth SIG
            // characteristics on the base UUID, for example 2A19 battery level and 2A00 device
            // name; the others are vendor-specific. Two different UUIDs both map to
            // ParseActiveProgramInfo. A duplicate key would make this collection initializer throw
            // ArgumentException during construction. The bonding key is the same string
            // BondingService passes to Parse.
            this._answerParserTable = new Dictionary<string, Func<byte[], object>>
            {

                //HiCommon

                {"8B8246C8-0F0C-40BB-B422-3770FA72A864", _taltalinHiServiceParser.ParseEar},
                {"8B82F55D-0F0C-40BB-B422-3770FA72A864", _taltalinHiServiceParser.ParseHiId},
                {"8B820369-0F0C-40BB-B422-3770FA72A864", _taltalinHiServiceParser.ParsePartnerHiId},
                {"8B823656-0F0C-40BB-B422-3770FA72A864", _taltalinHiServiceParser.ParseCrc},
                {"8B820C6D-0F0C-40BB-B422-3770FA72A864", _taltalinHiServiceParser.ParseObleVolume},
                {"8B8225E0-0F0C-40BB-B422-3770FA72A864",_taltalinHiServiceParser.ParseActiveProgramInfo},
                {"C8F7FAC0-21B2-45B8-87F8-BD49A13EFF49",_taltalinHiServiceParser.ParseActiveProgramInfo},

                //DeviceInfoService

                {"00002A00-0000-1000-8000-00805F9B34FB", _deviceInfoServiceParser.ParseDeviceName},
                {"00002A29-0000-1000-8000-00805F9B34FB", _deviceInfoServiceParser.ParseManufacturerName},
                {"00002A24-0000-1000-8000-00805F9B34FB", _deviceInfoServiceParser.ParseModelName},
                {"00002A27-0000-1000-8000-00805F9B34FB", _deviceInfoServiceParser.ParseHardwareRevision},
                {"00002A26-0000-1000-8000-00805F9B34FB", _deviceInfoServiceParser.ParseFirmwareRevision},
                {"00002A28-0000-1000-8000-00805F9B34FB", _deviceInfoServiceParser.ParseSoftwareRevision},
                {"00002A25-0000-1000-8000-00805F9B34FB", _deviceInfoServiceParser.ParseSerialNumber},
                
                //TaltalinHiService       
                
                {"C8F76C20-21B2-45B8-87F8-BD49A13EFF49", _taltalinHiServiceParser.ParseConfigFile},        
                

                //Fb4H
                {"C8F73C59-21B2-45B8-87F8-BD49A13EFF49", _fb4HParser.ParseFb4H },
                

                //Battery Service

                {"00002A19-0000-1000-8000-00805F9B34FB", _batteryServiceParser.ParseBatteryLevel},

                //Bonding Devices
                {"34DFC7CB-5252-430B-BA6D-DF2FE87914E7", _taltalinBondingServiceParser.ParseBondedDevice}
            };
        }

        #endregion
    }
}
