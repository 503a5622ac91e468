using System.Collections.Generic;
using System.Linq;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DataStructures;
using Foundation.Core.BusinessLayer.Utilities;

namespace Foundation.Core.BusinessLayer.AnswerParser
{
    public interface IConfigFileParser
    {
        ConfigFile ParseConfigRegisters(byte[] configRegisters);

        EnumConfigFileMergeStatus MergeConfigFiles(IDictionary<EnumEarSide, ConfigFile> configFiles, out ConfigFile mergedConfigFile);
    }

    /// <summary>
    /// Picks the configuration parser for the firmware the instrument reports. As with the active
    /// program info, only firmware 5 takes the firmware 5 layout; any other revision, an unknown
    /// or empty one too (the simulated D10 reports "0.9"), takes the firmware 6 layout.
    /// </summary>
    public class ConfigFileParserFactory
    {
        private const string HiFirmwareVersion5 = "5";
        private readonly AnswerParserUtils _answerParserUtils;
        private readonly IFirmwareVersionCheck _firmwareVersionCheck;

        public ConfigFileParserFactory(AnswerParserUtils answerParserUtils, IFirmwareVersionCheck firmwareVersionCheck)
        {
            _answerParserUtils = answerParserUtils;
            _firmwareVersionCheck = firmwareVersionCheck;
        }

        public IConfigFileParser GetConfigFileParser(PairingType pairingType, string firmwareRevision)
        {
            var version = _firmwareVersionCheck.GetFirmwareVersion(FirmwareVersionType.Hi, firmwareRevision);
            return new ConfigFileParser(_answerParserUtils, version != HiFirmwareVersion5);
        }
    }

    /// <summary>
    /// The configuration file of one instrument: 75 bytes, 25 registers of three bytes. A register
    /// is one big-endian number (as the simulated devices write it, highest bit first); its fields
    /// are counted from its lowest bit: register 0 the checksum (the value the CRC characteristic
    /// reports), 1 template version and register count, 2 brand and firmware version, 3 the
    /// fitting's features, 4 step sizes, 5 indicators and decoupled controls, 6-11 programs 1-6,
    /// then registers this app does not read. The NELE flag (bit 7 of register 2) is new in
    /// firmware 6.
    /// </summary>
    public class ConfigFileParser : IConfigFileParser
    {
        public const int RegisterLength = 3, RegisterCount = 25, ConfigFileLength = RegisterCount * RegisterLength,
            ChecksumRegister = 0, BrandRegister = 2, FeatureRegister = 3, ControlRegister = 5, FirstProgramRegister = 6, ProgramCount = 6;

        private readonly AnswerParserUtils _answerParserUtils;
        private readonly bool _hasNele;

        public ConfigFileParser(AnswerParserUtils answerParserUtils, bool hasNele)
        {
            _answerParserUtils = answerParserUtils;
            _hasNele = hasNele;
        }

        /// <summary>
        /// The programs that are active are kept, numbered by their register (the first, the
        /// generic program, is 0);
        /// CROS is set for the instrument's own side on both sides until files are merged.
        /// </summary>
        public ConfigFile ParseConfigRegisters(byte[] configRegisters)
        {
            if (configRegisters == null || configRegisters.Length < ConfigFileLength)
            {
                throw new AnswerParserException(
                    $"ParseConfigRegisters() needs {ConfigFileLength} bytes, got {configRegisters?.Length ?? 0}");
            }

            byte[] Register(int index) => _answerParserUtils.GetByteBlock(new BaseBlock(index * RegisterLength, RegisterLength), configRegisters).ByteArray;
            int Int(byte[] register, int bitIndex, int bitLength) => _answerParserUtils.GetBlockInt(new BlockInt(bitIndex, bitLength), register).Value;
            bool Flag(byte[] register, int bitIndex, int bitLength = 1) => _answerParserUtils.GetBlockBool(new BlockBool(bitIndex, bitLength), register).Value;

            var crc = Int(Register(ChecksumRegister), 0, 24);
            var brand = Register(BrandRegister);
            var features = Register(FeatureRegister);
            var controls = Register(ControlRegister);
            var configFile = new ConfigFile
            {
                CrcLeft = crc,
                CrcRight = crc,
                BrandCode = Int(brand, 0, 6),
                NeutralBrandFlag = Flag(brand, 6),
                NeleAvailable = _hasNele && Flag(brand, 7),
                BinuaralFitted = Flag(features, 1),
                OwnVoiceDetectionTraining = Flag(features, 3, 2),
                ArcEnabled = Flag(features, 8),
                IntelliLookAvailable = Flag(features, 10),
                SideLookAvailable = Flag(features, 12),
                ArcPairingOverRfDisabled = Flag(features, 14),
                VcDecoupled = Flag(controls, 16),
                TinnitusDecoupled = Flag(controls, 17),
                Aad = Flag(controls, 18),
                Fb4H = Flag(controls, 20),
                WlsMasterDeviceLeft = true
            };

            for (var index = 0; index < ProgramCount; index++)
            {
                var program = Register(FirstProgramRegister + index);
                if (!Flag(program, 0))
                {
                    continue;
                }

                configFile.ProgramList.Add(new Program
                {
                    ProgramID = index,
                    CrosEnabledLeft = Flag(program, 4),
                    CrosEnabledRight = Flag(program, 4),
                    ScAvailable = Flag(program, 9),
                    SoundControlShape = Int(program, 10, 3),
                    TinitusMaskerVcAvailable = Flag(program, 13),
                    ProgramNameLabel = Int(program, 14, 6)
                });
            }

            return configFile;
        }

        /// <summary>
        /// One file stands for the pair as it is. Two files must carry the same brand and the same
        /// programs; the merged file takes the left one's settings, each side's checksum and CROS
        /// flags, is binaurally fitted only when both are, and lets the left instrument lead.
        /// </summary>
        public EnumConfigFileMergeStatus MergeConfigFiles(IDictionary<EnumEarSide, ConfigFile> configFiles,
            out ConfigFile mergedConfigFile)
        {
            mergedConfigFile = null;
            ConfigFile left = null, right = null;
            configFiles?.TryGetValue(EnumEarSide.Left, out left);
            configFiles?.TryGetValue(EnumEarSide.Right, out right);

            if (left == null || right == null)
            {
                mergedConfigFile = left ?? right;
                if (mergedConfigFile == null)
                {
                    return EnumConfigFileMergeStatus.NoConfigFile;
                }

                mergedConfigFile.WlsMasterDeviceLeft = left != null;
                return EnumConfigFileMergeStatus.ConfigFilesMergedSuccessfully;
            }

            if (left.BrandCode != right.BrandCode || left.NeutralBrandFlag != right.NeutralBrandFlag)
            {
                return EnumConfigFileMergeStatus.BrandMismatch;
            }

            if (!left.ProgramList.Select(p => p.ProgramID).SequenceEqual(right.ProgramList.Select(p => p.ProgramID)))
            {
                return EnumConfigFileMergeStatus.ProgramMismatch;
            }

            left.CrcRight = right.CrcRight;
            left.BinuaralFitted = left.BinuaralFitted && right.BinuaralFitted;
            left.WlsMasterDeviceLeft = true;
            for (var index = 0; index < left.ProgramList.Count; index++)
            {
                left.ProgramList[index].CrosEnabledRight = right.ProgramList[index].CrosEnabledRight;
            }

            mergedConfigFile = left;
            return EnumConfigFileMergeStatus.ConfigFilesMergedSuccessfully;
        }
    }
}
