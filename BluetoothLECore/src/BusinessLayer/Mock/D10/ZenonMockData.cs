/*
 * Holds fake device state for a mocked Bluetooth LE device: a map from service UUID to a map from
 * characteristic UUID to byte value, filled once in the constructor. Two of the stored values come
 * from bit strings built one character at a time and then converted to bytes. Read returns the
 * stored bytes for a service and characteristic pair. Write acts only on the advanced control
 * command characteristic: it turns the first two command bytes into a hex id and looks up an
 * inclusive bit range for that id. It then splices bits from command bytes 2 to 4 into the active
 * program info string and raises ActiveProgramInfoNotifies with the re-encoded bytes, which the
 * adapter forwards to its callbacks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using BluetoothLE.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.AnswerParser;
using Foundation.Core.BusinessLayer.Logger;

namespace BluetoothLE.Core.BusinessLayer.Mock.D10
{
    public class ZenonMockData
    {
        private const string LogTag = "ZenonMockData";
        private readonly AnswerParserUtils _answerParserUtils;

        /// <summary>
        /// Maps a command id such as "0x0103" to "start,end". This is an inclusive range of
        /// character positions in the active program info bit string, which Write overwrites.
        /// </summary>
        private readonly Dictionary<string, string> _advanceControlCommands = new Dictionary<string, string>();

        /// <summary>
        /// The initial capacity of 600 equals the final length of the config bit string: 72
        /// characters of leading fields, 240 of program records and 288 zeros.
        /// </summary>
        private readonly StringBuilder _configFileData = new StringBuilder(600);

        private readonly Dictionary<string, byte[]> _deviceInfoService = new Dictionary<string, byte[]>();

        /// <summary>
        /// The outer key is a service UUID and the inner key a characteristic UUID. The inner
        /// dictionaries are the same instances as the per-service fields, so entries in those
        /// fields are what Read and Write see.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, byte[]>> _services =
            new Dictionary<string, Dictionary<string, byte[]>>();

        /// <summary>
        /// Public as well as readonly: the reference cannot change, but other code can add or
        /// change entries, and _services shows those changes.
        /// </summary>
        public readonly Dictionary<string, byte[]> _taltalinHiService = new Dictionary<string, byte[]>();
        public readonly Dictionary<string, byte[]> _terminalIoService = new Dictionary<string, byte[]>();

        /// <summary>
        /// Write assigns Replace's result back to this field; StringBuilder.Replace returns the
        /// same builder. The capacity of 160 matches the 160 characters that
        /// CreateActiveProgramInfoData appends.
        /// </summary>
        private StringBuilder _activeProgramInfoData = new StringBuilder(160);


        public ZenonMockData(AnswerParserUtils answerParserUtils)
        {
            _answerParserUtils = answerParserUtils;
            // The parser must be assigned above before these builders run, because two of them
            // convert bit strings with it. CreateServices only stores references, so it could run
            // before or after the service dictionaries are filled.
            CreateDeviceInformationServiceData();
            CreateTaltalinHiServiceData();
            CreateTerminalIoServiceData();
            CreateServices();
            CreateAdvanceControlCommandData();
        }

        #region ActiveProgramInfo

        /// <summary>
        /// Handlers receive the UUID of the characteristic that was written and the re-encoded
        /// active program info bytes.
        /// </summary>
        public delegate void ActiveProgramInfoValueUpdated(string uuid, byte[] value);

        public event ActiveProgramInfoValueUpdated ActiveProgramInfoNotifies;

        #endregion

        private void CreateServices()
        {
            // The default string comparer is ordinal and case-sensitive, so Read and Write find a
            // service only when they are given exactly this spelling.
            _services.Add("0000180A-0000-1000-8000-00805F9B34FB", _deviceInfoService);
            _services.Add(Services.TaltalinHi, _taltalinHiService);
            _services.Add("8B82105D-0F0C-40BB-B422-3770FA72A864", _terminalIoService);
        }

        private void CreateDeviceInformationServiceData()
        {
            // Each entry here holds fixed UTF-8 text, and nothing in this class changes these
            // values after construction.
            _deviceInfoService.Add("00002A00-0000-1000-8000-00805F9B34FB",
                Encoding.UTF8.GetBytes("Taltalin D10 HI"));
            _deviceInfoService.Add("00002A29-0000-1000-8000-00805F9B34FB",
                Encoding.UTF8.GetBytes(
                    "Taltalin"));
            _deviceInfoService.Add("00002A24-0000-1000-8000-00805F9B34FB",
                Encoding.UTF8.GetBytes(
                    "Zenon D10"));
            _deviceInfoService.Add("00002A27-0000-1000-8000-00805F9B34FB",
                Encoding.UTF8.GetBytes(
                    "0.8"));
            _deviceInfoService.Add("00002A26-0000-1000-8000-00805F9B34FB",
                Encoding.UTF8.GetBytes(
                    "0.9"));
            _deviceInfoService.Add("00002A28-0000-1000-8000-00805F9B34FB",
                Encoding.UTF8.GetBytes(
                    "1.0"));
            _deviceInfoService.Add("00002A25-0000-1000-8000-00805F9B34FB",
                Encoding.UTF8.GetBytes(
                    "U2547"));
        }

        private void CreateTaltalinHiServiceData()
        {
            // Must run before the ActiveProgramInfo entry below is added, because that entry is
            // converted from the bit string this call builds.
            CreateActiveProgramInfoData();

            _taltalinHiService.Add("8B8246C8-0F0C-40BB-B422-3770FA72A864",
                new byte[1] {1});
            _taltalinHiService.Add("8B82F55D-0F0C-40BB-B422-3770FA72A864",
                Encoding.UTF8.GetBytes("44:00:10:08:F1:15"));
            _taltalinHiService.Add("8B820369-0F0C-40BB-B422-3770FA72A864", Encoding.UTF8.GetBytes(
                "44:00:10:08:F1:16"));
            _taltalinHiService.Add("8B823656-0F0C-40BB-B422-3770FA72A864", new byte[] {0xDD, 0xDE, 0xDF});
            _taltalinHiService.Add("8B820C6D-0F0C-40BB-B422-3770FA72A864", new byte[1]);
            // Converted once, here. Later edits that Write makes to the bit string reach listeners
            // only through ActiveProgramInfoNotifies.
            _taltalinHiService.Add(TaltalinHiService.ActiveProgramInfo,
                _answerParserUtils.BinaryStringToByteArray(_activeProgramInfoData.ToString()));
        }

        private void CreateTerminalIoServiceData()
        {
            // Builds the config bit string before the entry below is converted from it.
            CreateConfigFileData();

            _terminalIoService.Add("8B82F3B9-0F0C-40BB-B422-3770FA72A864", new byte[1]);
            _terminalIoService.Add("8B82A76F-0F0C-40BB-B422-3770FA72A864", new byte[1]);
            _terminalIoService.Add("8B822409-0F0C-40BB-B422-3770FA72A864", new byte[1]);
            _terminalIoService.Add("8B82B999-0F0C-40BB-B422-3770FA72A864", _answerParserUtils.BinaryStringToByteArray(_configFileData.ToString()));
            _terminalIoService.Add("8B82CD2D-0F0C-40BB-B422-3770FA72A864", new byte[1]);
        }

        /// <summary>
        /// Appends fixed '0' and '1' text in field order. Every field is positional, so adding or
        /// removing a single character shifts all the fields after it.
        /// </summary>
        private void CreateConfigFileData()
        {
            //hearingsystem info
            _configFileData.Append("000000000000000001111011");

            //bitmask
            _configFileData.Append("00");

            //additional config data
            _configFileData.Append("011001");
            // The leading fields take 72 characters: 24, 2, 6 and 8 here, three 8-character
            // values, two single bits and the 6-character block field.
            _configFileData.Append("00000101");

            //start program Responsive and MyConnect activated
            _configFileData.Append("00000001");

            //control device 
            _configFileData.Append("00000010");
            _configFileData.Append("00000101");
            _configFileData.Append("0");
            _configFileData.Append("0");

            //block programs
            _configFileData.Append("000000");

            // The next 240 characters start here. The first 72 of them are the fields down to the
            // 16-zero group.
            _configFileData.Append("00000010");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("1");
            _configFileData.Append("1");
            _configFileData.Append("1");
            _configFileData.Append("0");
            _configFileData.Append("1");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("00");
            _configFileData.Append("0");
            _configFileData.Append("1");
            _configFileData.Append("1");
            _configFileData.Append("0111");
            _configFileData.Append("0111");
            _configFileData.Append("1111");
            _configFileData.Append("0001");
            _configFileData.Append("0001");
            _configFileData.Append("0001");
            _configFileData.Append("0");
            _configFileData.Append("10");
            _configFileData.Append("1");
            _configFileData.Append("1");
            _configFileData.Append("1");
            _configFileData.Append("1");
            _configFileData.Append("1");
            _configFileData.Append("0000000000000000");
            // Six records of 24 characters start here. Each is four single bits, a six-bit value
            // and 14 more bits, and the six-bit values run from 000001 to 000110.
            _configFileData.Append("0");
            _configFileData.Append("1");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("000001");
            _configFileData.Append("0");
            _configFileData.Append("001");
            _configFileData.Append("1");
            _configFileData.Append("1");
            _configFileData.Append("00");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("1");
            _configFileData.Append("1");
            _configFileData.Append("0");
            _configFileData.Append("1");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("000010");
            _configFileData.Append("0");
            _configFileData.Append("001");
            _configFileData.Append("1");
            _configFileData.Append("1");
            _configFileData.Append("00");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("1");
            _configFileData.Append("1");
            _configFileData.Append("0");
            _configFileData.Append("1");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("000011");
            _configFileData.Append("0");
            _configFileData.Append("001");
            _configFileData.Append("1");
            _configFileData.Append("1");
            _configFileData.Append("00");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("1");
            _configFileData.Append("1");
            _configFileData.Append("0");
            _configFileData.Append("1");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("000100");
            _configFileData.Append("0");
            _configFileData.Append("001");
            _configFileData.Append("1");
            _configFileData.Append("1");
            _configFileData.Append("00");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("1");
            _configFileData.Append("1");
            _configFileData.Append("0");
            _configFileData.Append("1");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("000101");
            _configFileData.Append("0");
            _configFileData.Append("001");
            _configFileData.Append("1");
            _configFileData.Append("1");
            _configFileData.Append("00");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("1");
            _configFileData.Append("1");
            _configFileData.Append("0");
            _configFileData.Append("1");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("000110");
            _configFileData.Append("0");
            _configFileData.Append("001");
            _configFileData.Append("1");
            _configFileData.Append("1");
            _configFileData.Append("00");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("0");
            _configFileData.Append("1");
            _configFileData.Append("1");
            // Thirteen zeros, then fields of 1, 2 and 8 characters, close the 240-character block.
            _configFileData.Append("0000000000000");

            _configFileData.Append("0");
            _configFileData.Append("10");
            _configFileData.Append("00000000");

            //channel configuration
            _configFileData.Append("000000000000000000000000");
            _configFileData.Append("000000000000000000000000");
            _configFileData.Append("000000000000000000000000");
            _configFileData.Append("000000000000000000000000");
            _configFileData.Append("000000000000000000000000");
            _configFileData.Append("000000000000000000000000");
            _configFileData.Append("000000000000000000000000");
            _configFileData.Append("000000000000000000000000");
            _configFileData.Append("000000000000000000000000");
            _configFileData.Append("000000000000000000000000");
            _configFileData.Append("000000000000000000000000");
            _configFileData.Append("000000000000000000000000");
        }

        /// <summary>
        /// Builds the 160-character bit string that the advanced control command ranges address.
        /// Position 0 holds "0", positions 1 to 3 hold "100", 4 to 7 hold "0101", 12 to 15 the
        /// first "0111", 16 to 19 "1111" and 20 to 23 the second "0111".
        /// </summary>
        private void CreateActiveProgramInfoData()
        {
            //hard coded user Nr
            _activeProgramInfoData.Append("0");
            _activeProgramInfoData.Append("100"); //active Prog-Snr.
            _activeProgramInfoData.Append("0101");

            //block programs
            _activeProgramInfoData.Append("00");

            _activeProgramInfoData.Append("0");
            _activeProgramInfoData.Append("0");
            _activeProgramInfoData.Append("0111");
            _activeProgramInfoData.Append("1111");
            _activeProgramInfoData.Append("0111");
            _activeProgramInfoData.Append("000000");
            _activeProgramInfoData.Append("0");
            _activeProgramInfoData.Append("1");
            _activeProgramInfoData.Append("11");
            _activeProgramInfoData.Append("001000");
            _activeProgramInfoData.Append("0000");
            _activeProgramInfoData.Append("1");
            _activeProgramInfoData.Append("000");
            _activeProgramInfoData.Append("000");
            _activeProgramInfoData.Append("00001");
            _activeProgramInfoData.Append("0");
            _activeProgramInfoData.Append("0");
            _activeProgramInfoData.Append("0");
            _activeProgramInfoData.Append("0");
            _activeProgramInfoData.Append("0");
            _activeProgramInfoData.Append("0");
            _activeProgramInfoData.Append("0");
            _activeProgramInfoData.Append("1");
            _activeProgramInfoData.Append("0");
            _activeProgramInfoData.Append("0");
            _activeProgramInfoData.Append("0");
            _activeProgramInfoData.Append("0");
            _activeProgramInfoData.Append("0");
            _activeProgramInfoData.Append("0");
            _activeProgramInfoData.Append("0");
            _activeProgramInfoData.Append("0");
            _activeProgramInfoData.Append("0011");
            _activeProgramInfoData.Append("1001");
            _activeProgramInfoData.Append("0000"); //program specific memory set 1
            _activeProgramInfoData.Append("0000"); //program specific memory set 2
            _activeProgramInfoData.Append("000000000000000000000000");
            _activeProgramInfoData.Append("0000");
            _activeProgramInfoData.Append("00000"); //volume user Nr1
            _activeProgramInfoData.Append("00000"); //volume user Nr2
            _activeProgramInfoData.Append("00000"); //volume user Nr3
            _activeProgramInfoData.Append("00000"); //volume user Nr4
            _activeProgramInfoData.Append("000000000000000000000000");
            // With the values above, the logged length is 160.
            Log.Message($"{LogTag} {_activeProgramInfoData.Length.ToString()}");
            Log.Message($"{LogTag} {_activeProgramInfoData}");
        }

        /// <summary>
        /// Each value is an inclusive "start,end" pair, and "0,0" is a one-character range at
        /// position 0. Dictionary.Add throws ArgumentException on a duplicate key, so each id may
        /// appear only once.
        /// </summary>
        private void CreateAdvanceControlCommandData()
        {
            _advanceControlCommands.Add("0x0101", "4,7");
            _advanceControlCommands.Add("0x0102", "4,7");
            _advanceControlCommands.Add("0x0103", "4,7");
            _advanceControlCommands.Add("0x0104", "0,0");
            _advanceControlCommands.Add("0x0105", "0,0");
            _advanceControlCommands.Add("0x0106", "4,7");

            _advanceControlCommands.Add("0x0201", "12,15");
            _advanceControlCommands.Add("0x0202", "12,15");
            _advanceControlCommands.Add("0x0203", "12,15");
            _advanceControlCommands.Add("0x0204", "0,0");
            _advanceControlCommands.Add("0x0205", "0,0");
            _advanceControlCommands.Add("0x0206", "0,0");

            _advanceControlCommands.Add("0x0301", "1,3");
            _advanceControlCommands.Add("0x0302", "1,3");
            _advanceControlCommands.Add("0x0303", "1,3");

            _advanceControlCommands.Add("0x0403", "20,23");
            _advanceControlCommands.Add("0x0404", "20,23");
            _advanceControlCommands.Add("0x0405", "20,23");

            _advanceControlCommands.Add("0x0503", "16,19");
            _advanceControlCommands.Add("0x0504", "16,19");
            _advanceControlCommands.Add("0x0505", "16,19");

            _advanceControlCommands.Add("0x0702", "0,0");
            _advanceControlCommands.Add("0x0705", "0,0");
            _advanceControlCommands.Add("0x0706", "0,0");
            _advanceControlCommands.Add("0x0707", "0,0");
            _advanceControlCommands.Add("0x0708", "0,0");

            _advanceControlCommands.Add("0x0B01", "27,27");
            _advanceControlCommands.Add("0x0B02", "27,27");
            _advanceControlCommands.Add("0x0B03", "26,26");
            _advanceControlCommands.Add("0x0B04", "26,26");

            _advanceControlCommands.Add("0x0C02", "0,0");
            _advanceControlCommands.Add("0x0C03", "0,0");

            _advanceControlCommands.Add("0x0D02", "25,25");
            _advanceControlCommands.Add("0x0D03", "25,25");

            _advanceControlCommands.Add("0x0E01", "0,0");

            _advanceControlCommands.Add("0x1404", "0,0");
            _advanceControlCommands.Add("0x1405", "0,0");
            _advanceControlCommands.Add("0x1406", "0,0");
            _advanceControlCommands.Add("0x1407", "0,0");

            _advanceControlCommands.Add("0x1C01", "0,0");

            _advanceControlCommands.Add("0x2003", "0,0");

            _advanceControlCommands.Add("0x1901", "0,0");
        }


        /// <summary>
        /// Looks up the service, then the characteristic. A known service with an unknown
        /// characteristic returns null. An unknown service leaves service null, so the second
        /// lookup throws NullReferenceException. There is no await, so the task completes
        /// synchronously.
        /// </summary>
        public async Task<byte[]> Read(string serviceUuid, string characteristicUuid)
        {
            Dictionary<string, byte[]> service;
            _services.TryGetValue(serviceUuid, out service);
            byte[] value;
            service.TryGetValue(characteristicUuid, out value);

            return value;
        }

        /// <summary>
        /// Writes to any characteristic other than the advanced control command return true and
        /// store nothing, though the service lookup still needs a known service UUID.
        /// </summary>
        public async Task<bool> Write(string serviceUuid, string characteristicUuid, byte[] command)
        {
            Dictionary<string, byte[]> service;
            _services.TryGetValue(serviceUuid, out service);
            byte[] characOld;
            service.TryGetValue(characteristicUuid, out characOld);

            if (TaltalinHiService.AdvancedControlCommand == characteristicUuid)
            {
                // Bytes 0 and 1 form the id and bytes 2 to 4 carry the value, so a command shorter
                // than five bytes throws IndexOutOfRangeException.
                string id = GetCommandId(command);
                string value;
                _advanceControlCommands.TryGetValue(id, out value);
                // An id that is missing from the table leaves value null, and Split then throws
                // NullReferenceException.
                string[] index = value.Split(',');

                int startIndex = int.Parse(index[0]);
                // The end is inclusive, so "4,7" gives startIndex 4 and length 7 + 1 - 4 = 4, and
                // "0,0" gives length 1.
                int length = int.Parse(index[1]) + 1 - int.Parse(index[0]);

                Log.Message($"{LogTag} " +
                            $"Int32.Parse(index[0]) {int.Parse(index[0])} " +
                            $"Int32.Parse(index[1]) {int.Parse(index[1])}");
                Log.Message($"{LogTag} " +
                            $"startIndex {startIndex} length {length}");

                // The current text of the range is used as Replace's search string, so the whole
                // range is swapped for inject.
                string oldValue = _activeProgramInfoData.ToString().Substring(startIndex, length);


                byte[] commandData = {command[2], command[3], command[4]};

                string binaryString = string.Empty;
                foreach (var b in commandData)
                {
                    // Each byte becomes 8 binary digits, giving 24 characters. Positions 20 to 23
                    // are the low four bits of command[4], 21 to 23 its low three bits, and
                    // position 0 the top bit of command[2].
                    binaryString += Convert.ToString(b, 2).PadLeft(8, '0');
                }
                Log.Message($"{LogTag} commandData {binaryString}");

                string inject;
                // Ids with an empty case, and table ids that have no case here such as 0x0104,
                // change no bits but still reach the notification below.
                switch (id)
                {
                    case "0x0101":
                        break;
                    case "0x0102":
                        break;
                    case "0x0103":
                        // Example: command {0x01, 0x03, 0x00, 0x00, 0x09} gives id 0x0103 and
                        // range 4 to 7. The binary string ends in 00001001, so inject is "1001"
                        // and positions 4 to 7 go from "0101" to "1001". In every case, inject has
                        // the same length as the range, so the string stays 160 characters long.
                        inject = binaryString.Substring(20, 4);
                        _activeProgramInfoData = _activeProgramInfoData.Replace(oldValue, inject, startIndex, length);
                        break;
                    case "0x0201":
                        inject = binaryString.Substring(20, 4);
                        _activeProgramInfoData = _activeProgramInfoData.Replace(oldValue, inject, startIndex, length);
                        break;
                    case "0x0202":
                        inject = binaryString.Substring(20, 4);
                        _activeProgramInfoData = _activeProgramInfoData.Replace(oldValue, inject, startIndex, length);
                        break;
                    case "0x0203":
                        inject = binaryString.Substring(20, 4);
                        _activeProgramInfoData = _activeProgramInfoData.Replace(oldValue, inject, startIndex, length);
                        break;
                    case "0x0303":
                        // Three bits fill the inclusive range 1 to 3 with the low three bits of
                        // command[4].
                        inject = binaryString.Substring(21, 3);
                        _activeProgramInfoData = _activeProgramInfoData.Replace(oldValue, inject, startIndex, length);
                        break;
                    case "0x0405":
                        inject = binaryString.Substring(20, 4);
                        _activeProgramInfoData = _activeProgramInfoData.Replace(oldValue, inject, startIndex, length);
                        break;
                    case "0x0505":
                        inject = binaryString.Substring(20, 4);
                        _activeProgramInfoData = _activeProgramInfoData.Replace(oldValue, inject, startIndex, length);
                        break;
                    case "0x0C02":
                        // Range 0 to 0 takes one character: the most significant bit of
                        // command[2].
                        inject = binaryString.Substring(0, 1);
                        _activeProgramInfoData = _activeProgramInfoData.Replace(oldValue, inject, startIndex, length);
                        break;
                    case "0x0C03":
                        inject = binaryString.Substring(0, 1);
                        _activeProgramInfoData = _activeProgramInfoData.Replace(oldValue, inject, startIndex, length);
                        break;
                    case "0x0D02":
                        break;
                    case "0x0D03":
                        break;
                    case "0x0E01":
                        break;
                    case "0x1404":
                        break;
                    case "0x1405":
                        break;
                    case "0x1406":
                        break;
                    case "0x1407":
                        break;
                    case "0x1C01":
                        break;
                    case "0x2003":
                        break;
                    case "0x1901":
                        break;
                }
                Log.Message($"{LogTag} {_activeProgramInfoData.Length.ToString()}");
                Log.Message($"{LogTag} {_activeProgramInfoData}");


                // Raised only when a handler is subscribed. The bytes carry the command
                // characteristic's UUID, so the adapter hands them to the callback registered for
                // that characteristic.
                if (ActiveProgramInfoNotifies != null)
                {
                    var answerData = _answerParserUtils.BinaryStringToByteArray(_activeProgramInfoData.ToString());
                    ActiveProgramInfoNotifies(characteristicUuid, answerData);
                }
            }

            return true;
        }

        /// <summary>
        /// BitConverter gives uppercase hex with a dash. For example, {0x0B, 0x01} becomes "0B-01",
        /// then "0B01", then "0x0B01", which matches the table keys.
        /// </summary>
        private string GetCommandId(byte[] command)
        {
            string id = BitConverter.ToString(new[]
            {command[0], command[1]});
            id = id.Replace("-", "");
            id = "0x" + id;

            return id;
        }
    }
}
