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
    /// Picks the configuration parser for the firmware the instrument reports. Firmware 5 and 6
    /// hold the same register layout; any other firmware has a layout not known here.
    /// </summary>
    public class ConfigFileParserFactory
    {
        private readonly AnswerParserUtils _answerParserUtils;
        private readonly IFirmwareVersionCheck _firmwareVersionCheck;

        public ConfigFileParserFactory(AnswerParserUtils answerParserUtils, IFirmwareVersionCheck firmwareVersionCheck)
        {
            _answerParserUtils = answerParserUtils;
            _firmwareVersionCheck = firmwareVersionCheck;
        }

        public IConfigFileParser GetConfigFileParser(PairingType pairingType, string firmwareRevision)
        {
            var version = _firmwareVersionCheck.GetFirmwareVersion(FirmwareVersionType.Major, firmwareRevision);
            if (version != "5" && version != "6")
            {
                throw new AnswerParserException($"No configuration layout for firmware revision '{firmwareRevision}'");
            }

            return new ConfigFileParser(_answerParserUtils);
        }
    }

    /// <summary>
    /// The configuration registers of one instrument, one byte each, in the order the simulated
    /// device's configuration data lists its fields: checksum parts 1-3 (the checksum little
    /// endian, as the instrument reports its CRC), template version, register count, brand code,
    /// neutral brand flag and so on up to the EQ mode, then programs 1-6 with their fifteen fields
    /// each. The offsets read here are below; a flag is set when its byte is not 0.
    /// </summary>
    public class ConfigFileParser : IConfigFileParser
    {
        public const int BrandCode = 6, NeutralBrandFlag = 7, NeleAvailable = 8, BinauralFitted = 12, OwnVoiceDetectionTraining = 14,
            ArcEnabled = 18, IntelliLookAvailable = 20, SideLookAvailable = 22,
            ArcPairingOverRfDisabled = 24, VolumeControlDecoupled = 49, TinnitusVolumeControlDecoupled = 50,
            AutomaticActivityDetection = 51, FitBitEnabled = 53, FirstProgram = 56, ProgramLength = 15,
            ProgramCount = 6, RegisterLength = FirstProgram + ProgramCount * ProgramLength;

        /// <summary>
        /// Offsets inside a program block.
        /// </summary>
        public const int ProgramIsActive = 0, ProgramCrosEnabled = 4, ProgramScAvailable = 7, ProgramSoundControlShape = 8,
            ProgramTinnitusMaskerVcAvailable = 9, ProgramNameLabel = 10;

        private readonly AnswerParserUtils _answerParserUtils;

        public ConfigFileParser(AnswerParserUtils answerParserUtils)
        {
            _answerParserUtils = answerParserUtils;
        }

        /// <summary>
        /// The programs that are active are kept, numbered by their block (the first, the
        /// generic program, is 0);
        /// CROS is set for the instrument's own side on both sides until files are merged.
        /// </summary>
        public ConfigFile ParseConfigRegisters(byte[] configRegisters)
        {
            if (configRegisters == null || configRegisters.Length < RegisterLength)
            {
                throw new AnswerParserException(
                    $"ParseConfigRegisters() needs {RegisterLength} bytes, got {configRegisters?.Length ?? 0}");
            }

            bool Flag(int offset) => configRegisters[offset] != 0;
            var crc = _answerParserUtils.ByteArrayToInt(configRegisters.Take(3).ToArray());
            var configFile = new ConfigFile
            {
                CrcLeft = crc,
                CrcRight = crc,
                BrandCode = configRegisters[BrandCode],
                NeutralBrandFlag = Flag(NeutralBrandFlag),
                NeleAvailable = Flag(NeleAvailable),
                BinuaralFitted = Flag(BinauralFitted),
                OwnVoiceDetectionTraining = Flag(OwnVoiceDetectionTraining),
                ArcEnabled = Flag(ArcEnabled),
                IntelliLookAvailable = Flag(IntelliLookAvailable),
                SideLookAvailable = Flag(SideLookAvailable),
                ArcPairingOverRfDisabled = Flag(ArcPairingOverRfDisabled),
                VcDecoupled = Flag(VolumeControlDecoupled),
                TinnitusDecoupled = Flag(TinnitusVolumeControlDecoupled),
                Aad = Flag(AutomaticActivityDetection),
                Fb4H = Flag(FitBitEnabled),
                WlsMasterDeviceLeft = true
            };

            for (var index = 0; index < ProgramCount; index++)
            {
                var start = FirstProgram + index * ProgramLength;
                if (!Flag(start + ProgramIsActive))
                {
                    continue;
                }

                configFile.ProgramList.Add(new Program
                {
                    ProgramID = index,
                    CrosEnabledLeft = Flag(start + ProgramCrosEnabled),
                    CrosEnabledRight = Flag(start + ProgramCrosEnabled),
                    ScAvailable = Flag(start + ProgramScAvailable),
                    SoundControlShape = configRegisters[start + ProgramSoundControlShape],
                    TinitusMaskerVcAvailable = Flag(start + ProgramTinnitusMaskerVcAvailable),
                    ProgramNameLabel = configRegisters[start + ProgramNameLabel]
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
