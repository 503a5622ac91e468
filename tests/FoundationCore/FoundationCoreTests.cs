/*
 * Tests the foundation layer's business classes with recording fakes and SQLite databases. It
 * covers the command processor choosing BLE or acoustic delivery by app mode, settings, programs
 * and the config file surviving a reopened connection, the parser reading and merging three-byte
 * config registers, and the answer-parser helpers cutting blocks and reading bit fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Foundation.Core.BusinessLayer.AcousticSupport;
using Foundation.Core.BusinessLayer.AnswerParser;
using Foundation.Core.BusinessLayer.BleSupport;
using Foundation.Core.BusinessLayer.CommandProcessor;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DataStructures;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Utilities;
using SQLite;
using Xunit;

namespace Tests.FoundationCore
{
    public class FoundationCoreTests
    {
        /// <summary>
        /// Records each command, then either completes with true or throws, depending on Result; a
        /// failed write therefore reaches the processor as an exception, not as false.
        /// </summary>
        private class Ble : IBleCommandManager
        {
            public bool Result;
            public readonly List<ICommand> Commands = new List<ICommand>();
            public Task<bool> ExecuteCommand(ICommand command)
            {
                Commands.Add(command);
                return Result ? Task.FromResult(true) : throw new InvalidOperationException("write failed");
            }
        }

        private class Acoustic : IAcousticCommandManager
        {
            public readonly List<ICommand> Commands = new List<ICommand>();
            public void ExecuteCommand(ICommand command) => Commands.Add(command);
        }

        private class Callback : ICommandProcessorCallback
        {
            public readonly List<CommandProcessingStatus> Statuses = new List<CommandProcessingStatus>();
            public void CommandProcessed(CommandProcessingStatus status, ICommand command) => Statuses.Add(status);
        }

        private readonly IFoundationConfigurationManager _config = new FoundationConfigurationManager(new SQLiteConnection(":memory:"));
        private readonly Ble _ble = new Ble();
        private readonly Acoustic _acoustic = new Acoustic();
        private readonly Callback _callback = new Callback();

        /// <summary>
        /// Builds a new processor on every read, but all of them share the same configuration,
        /// fakes and callback, so the counts on the fakes add up across calls within one test.
        /// </summary>
        private ICommandProcessor Processor => new FoundationCommandProcessor(_config,
            new Lazy<IBleCommandManager>(() => _ble), new Lazy<IAcousticCommandManager>(() => _acoustic), new[] { _callback });

        [Fact]
        public void ProcessorSendsByModeAndFallsBackToAcoustic()
        {
            _config.AppMode = EnumAppMode.Acoustic;
            Processor.Process(new Command(EnumCommand.Volume, 4));
            Assert.Single(_acoustic.Commands);
            Assert.Empty(_ble.Commands);

            _config.AppMode = EnumAppMode.Talrotro;
            _ble.Result = true;
            Processor.Process(new Command(EnumCommand.Volume, 4));
            // Only the BLE send reports a status; the earlier acoustic send added nothing to the
            // callback list.
            Assert.Equal(new[] { CommandProcessingStatus.ProcessFinished }, _callback.Statuses);

            // A failed write goes out as tones only once the instruments are acoustically paired.
            _ble.Result = false;
            // With the write failing and no acoustic pairing, nothing extra goes out as tones: the
            // acoustic list still holds only the first command.
            Processor.Process(new Command(EnumCommand.Volume, 4));
            Assert.Single(_acoustic.Commands);
            _config.IsAcousticPairingDone = true;
            Processor.Process(new Command(EnumCommand.Volume, 4, EnumEarSide.Left, EnumAppMode.E_APP_Normal));
            Assert.Equal(2, _acoustic.Commands.Count);
            Assert.Equal(3, _ble.Commands.Count);
        }

        [Fact]
        public void SettingsProgramsAndConfigFileAreKeptInTheDatabase()
        {
            var path = Path.Combine(Path.GetTempPath(), $"foundation-{Guid.NewGuid()}.db");
            try
            {
                // The first connection writes and is closed before a second connection opens the
                // same file, so every assertion below reads what was stored, not what an object
                // holds in memory.
                var connection = new SQLiteConnection(path);
                var config = new FoundationConfigurationManager(connection);
                config.AppMode = EnumAppMode.New;
                config.IsHiInRfState = true;
                config.RfAddressLeft = "44:00:10:08:F1:15";
                config.AppMode = EnumAppMode.Acoustic;
                config.IsHiInRfState = false;
                config.PairedHiSide = EnumEarSide.Right;
                new FoundationProgramManager(connection).SavePrograms(new[] { new Program { ProgramID = 0 }, new Program { ProgramID = 1, ScValue = 3 } });
                new ConfigFileManager(connection).SaveConfigFile(new ConfigFile { CrcLeft = 123, BrandCode = 2 });
                connection.Close();

                connection = new SQLiteConnection(path);
                config = new FoundationConfigurationManager(connection);
                Assert.Equal(EnumAppMode.Acoustic, config.AppMode);
                Assert.False(config.IsHiInRfState);
                // ActualHiRfState reads true although IsHiInRfState was last written false, so it
                // does not follow that second write.
                Assert.True(config.ActualHiRfState);
                Assert.Equal("44:00:10:08:F1:15", config.RfAddressLeft);
                Assert.Equal(EnumEarSide.Right, config.PairedHiSide);
                Assert.Equal(3, new FoundationProgramManager(connection).GetProgram(1).ScValue);
                Assert.Null(new FoundationProgramManager(connection).GetProgram(7));
                // The config file was saved without programs, yet it comes back with the two saved
                // programs in ProgramList.
                var configFile = new ConfigFileManager(connection).GetConfigFile();
                Assert.Equal(123, configFile.CrcLeft);
                Assert.Equal(2, configFile.ProgramList.Count);
                connection.Close();
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// A configuration file of three-byte registers, highest byte first: NELE set, ARC
        /// enabled, the volume control decoupled, programs 0 and 1 active with labels 1 and 2.
        /// </summary>
        private static byte[] Registers(int brand, bool binaural, int crc)
        {
            var registers = new byte[ConfigFileParser.ConfigFileLength];
            // Writes value as three bytes, highest first, at byte offset register * 3; for
            // example, 0x01007B becomes 0x01, 0x00, 0x7B and 1 << 16 becomes 0x01, 0x00, 0x00.
            void Set(int register, int value) => new[] { (byte)(value >> 16), (byte)(value >> 8), (byte)value }.CopyTo(registers, register * 3);
            Set(ConfigFileParser.ChecksumRegister, crc);
            // Brand 2 with bit 7 set gives 0x82. The binaural flag is bit 1 of the feature
            // register and bit 8 is always set, so a binaural file writes 0x102 there.
            Set(ConfigFileParser.BrandRegister, brand | 1 << 7);
            Set(ConfigFileParser.FeatureRegister, (binaural ? 1 << 1 : 0) | 1 << 8);
            Set(ConfigFileParser.ControlRegister, 1 << 16);
            // Each program register sets bit 0 and stores its label from bit 14 up: 1 | 1 << 14 is
            // 0x4001 for label 1, and 1 | 2 << 14 is 0x8001 for label 2.
            Set(ConfigFileParser.FirstProgramRegister, 1 | 1 << 14);
            Set(ConfigFileParser.FirstProgramRegister + 1, 1 | 2 << 14);
            return registers;
        }

        [Fact]
        public void ConfigRegistersAreParsedAndMergedPerFirmware()
        {
            var factory = new ConfigFileParserFactory(new AnswerParserUtils(), new FirmwareVersionCheck());
            // The parser is chosen by pairing type and firmware version: for the same registers,
            // the BLE parser for 0.9 reports NELE and the Normal parser for 5.0 does not.
            var parser = factory.GetConfigFileParser(PairingType.BluetoothLE, "0.9");

            var left = parser.ParseConfigRegisters(Registers(2, true, 0x01007B));
            Assert.Equal(0x01007B, left.CrcLeft);
            Assert.Equal(2, left.BrandCode);
            Assert.True(left.NeleAvailable && left.BinuaralFitted && left.ArcEnabled && left.VcDecoupled && !left.TinnitusDecoupled);
            Assert.Equal(new[] { (0, 1), (1, 2) }, left.ProgramList.Select(p => (p.ProgramID, p.ProgramNameLabel)));
            Assert.False(factory.GetConfigFileParser(PairingType.Normal, "5.0").ParseConfigRegisters(Registers(2, true, 0)).NeleAvailable);

            // Merging a binaural left file with a non-binaural right one succeeds. The merge keeps
            // each side's CRC, clears BinuaralFitted and sets WlsMasterDeviceLeft.
            var files = new Dictionary<EnumEarSide, ConfigFile> { [EnumEarSide.Left] = left, [EnumEarSide.Right] = parser.ParseConfigRegisters(Registers(2, false, 0x10)) };
            Assert.Equal(EnumConfigFileMergeStatus.MergeSucessful, parser.MergeConfigFiles(files, out var merged));
            Assert.Equal((0x01007B, 0x10), (merged.CrcLeft, merged.CrcRight));
            Assert.False(merged.BinuaralFitted);
            Assert.True(merged.WlsMasterDeviceLeft);

            // A right file with brand 3 against brand 2 on the left fails as BrandMismatch and
            // yields no merged file.
            files[EnumEarSide.Right] = parser.ParseConfigRegisters(Registers(3, true, 0x10));
            Assert.Equal(EnumConfigFileMergeStatus.BrandMismatch, parser.MergeConfigFiles(files, out merged));
            Assert.Null(merged);
            Assert.Throws<AnswerParserException>(() => parser.ParseConfigRegisters(new byte[74]));
        }

        [Fact]
        public void AnswerBlocksAreCutAndTheirBitFieldsRead()
        {
            var utils = new AnswerParserUtils();
            // A reversed answer: the block is bytes 1-2, read as one number 0b1010_0000_0000_0101.
            var block = utils.GetByteBlock(new BaseBlock(1, 2), new byte[] { 0xFF, 0xA0, 0x05, 0xFF });

            // The block reads as 0xA005. Its lowest four bits are 0101, which is 5; bits 13 to 15
            // are 101, also 5; bit 15 is 1 and bit 14 is 0.
            Assert.Equal(5, utils.GetBlockInt(new BlockInt(0, 4), block.ByteArray).Value);
            Assert.Equal(0b101, utils.GetBlockInt(new BlockInt(13, 3), block.ByteArray).Value);
            Assert.True(utils.GetBlockBool(new BlockBool(15, 1), block.ByteArray).Value);
            Assert.False(utils.GetBlockBool(new BlockBool(14, 1), block.ByteArray).Value);
            // A block that starts at byte 3 with length 2 runs past the end of a four-byte answer,
            // so it throws.
            Assert.Throws<AnswerParserException>(() => utils.GetByteBlock(new BaseBlock(3, 2), new byte[4]));
            // ByteArrayToInt takes the first byte as the lowest, so {1, 2, 3} becomes 0x030201.
            Assert.Equal(0x030201, utils.ByteArrayToInt(new byte[] { 1, 2, 3 }));
            // 28 is 11100 in binary; the expected -4 equals 28 - 32, its value as a five-bit
            // two's-complement number.
            Assert.Equal(-4, utils.ConvertTwosComplementToUnsignedInteger(28));
            // Bits are packed eight to a byte from the left and the last byte is padded with
            // zeros: 01111011 is 0x7B, and the leftover 1 becomes 10000000, which is 0x80.
            Assert.Equal(new byte[] { 0x7B, 0x80 }, utils.BinaryStringToByteArray("011110111"));
        }
    }
}
