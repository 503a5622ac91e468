/*
 * Packs the configuration properties into the 75-byte answer of the simulated device.
 * ToByteArrayFW5 and ToByteArrayFW6 both call ToByteArray and differ only in whether the NELE flag
 * is written. ToByteArray fills 25 int registers, each from a list of value-and-width pairs handed
 * to Pack, which stacks them from bit 0 upward. The indicator and per-program fields are fetched
 * by composed property names through Get, which reads them by reflection on
 * IMockConfigurationFileData. The registers are then flattened into three bytes each.
 */
using System.Linq;

namespace BluetoothLE.Core.DeviceMock.Data
{
    /// <summary>
    /// The configuration registers of the simulated devices: a binaural fitting with two
    /// selectable programs unless the mock configuration file says otherwise.
    /// </summary>
    public class MockConfigurationFileData : IMockConfigurationFileData
    {
        public byte CheckSumPart1 { get; set; }
        public byte CheckSumPart2 { get; set; }
        public byte CheckSumPart3 { get; set; }
        public byte TemplateMinorVersion { get; set; }
        public byte TemplateMajorVersion { get; set; } = 1;
        /// <summary>
        /// Packed into 6 bits, so the value must stay below 64; the default 25 equals the number of
        /// registers ToByteArray writes.
        /// </summary>
        public byte ConfigRegisterCount { get; set; } = 25;
        public byte BrandCode { get; set; } = 1;
        public byte NeutralBrandFlag { get; set; }
        public byte NELEAvailable { get; set; }
        public byte FirmwareMinorVersion { get; set; }
        /// <summary>
        /// ToByteArrayFW6 does not change this, so a firmware-6 answer carries major version 5
        /// unless it is set.
        /// </summary>
        public byte FirmwareMajorVersion { get; set; } = 5;
        public byte SmartPairingEnabled { get; set; }
        /// <summary>
        /// With the default 1 and every other register 3 field at 0, register 3 packs to 0x000002.
        /// </summary>
        public byte BinauralFitted { get; set; } = 1;
        public byte BoostRequested { get; set; }
        public byte OwnVoiceDetectionTraining { get; set; }
        public byte StandbyDecoupled { get; set; }
        public byte CROSStreamingDevice { get; set; }
        public byte ClusterFittedDevice { get; set; }
        public byte ARCEnabled { get; set; }
        public byte DesktopMicrophoneEnabled { get; set; }
        public byte IntelliLookAvailable { get; set; }
        public byte IntelliZoomAvailable { get; set; }
        public byte SideLookAvailable { get; set; }
        public byte ARCPairingAcousticallyDisabled { get; set; }
        public byte ARCPairingOverRFDisabled { get; set; }
        public byte ARCPairingOverMIDisabled { get; set; }
        public byte Platform { get; set; }
        public byte VCStepSize { get; set; }
        public byte SCStepSize { get; set; }
        public byte TinVCStepSize { get; set; }
        public byte IntelliZoomMaxPosition { get; set; }
        public byte IntelliZoomDefaultPosition { get; set; }
        public byte StaticARCChannel { get; set; }
        public byte Indicator1Available { get; set; }
        public byte Indicator2Available { get; set; }
        public byte Indicator3Available { get; set; }
        public byte Indicator4Available { get; set; }
        public byte Indicator5Available { get; set; }
        public byte Indicator6Available { get; set; }
        public byte Indicator7Available { get; set; }
        public byte Indicator8Available { get; set; }
        public byte Indicator9Available { get; set; }
        public byte Indicator10Available { get; set; }
        public byte Indicator11Available { get; set; }
        public byte Indicator12Available { get; set; }
        public byte Indicator13Available { get; set; }
        public byte Indicator14Available { get; set; }
        public byte Indicator15Available { get; set; }
        public byte Indicator16Available { get; set; }
        public byte VolumeControlDecoupled { get; set; }
        public byte TinnitusVolumeControlDecoupled { get; set; }
        public byte AutomaticActivityDetection { get; set; }
        public byte FineTuningEnabled { get; set; }
        public byte FitBitEnabled { get; set; }
        public byte BatteryType { get; set; }
        public byte EQMode { get; set; }
        /// <summary>
        /// Programs 1 and 2 default to active, selectable, with volume and sound control and name
        /// labels 1 and 2. Programs 3 to 6 stay all zero and so are written as inactive.
        /// </summary>
        public byte Program1_IsActive { get; set; } = 1;
        public byte Program1_IsSelectable { get; set; } = 1;
        public byte Program1_ExtAudioInput { get; set; }
        public byte Program1_RCUMLX { get; set; }
        public byte Program1_CROSEnabled { get; set; }
        public byte Program1_CROSVCAvailable { get; set; }
        public byte Program1_VCAvailable { get; set; } = 1;
        public byte Program1_SCAvailable { get; set; } = 1;
        public byte Program1_SoundControlShape { get; set; }
        public byte Program1_TinnitusMaskerVCAvailable { get; set; }
        public byte Program1_ProgramNameLabel { get; set; } = 1;
        public byte Program1_WLPhoneInput { get; set; }
        public byte Program1_HIAudioshoe { get; set; }
        public byte Program1_HITelecoil { get; set; }
        public byte Program1_EQEnable { get; set; }
        public byte Program2_IsActive { get; set; } = 1;
        public byte Program2_IsSelectable { get; set; } = 1;
        public byte Program2_ExtAudioInput { get; set; }
        public byte Program2_RCUMLX { get; set; }
        public byte Program2_CROSEnabled { get; set; }
        public byte Program2_CROSVCAvailable { get; set; }
        public byte Program2_VCAvailable { get; set; } = 1;
        public byte Program2_SCAvailable { get; set; } = 1;
        public byte Program2_SoundControlShape { get; set; }
        public byte Program2_TinnitusMaskerVCAvailable { get; set; }
        public byte Program2_ProgramNameLabel { get; set; } = 2;
        public byte Program2_WLPhoneInput { get; set; }
        public byte Program2_HIAudioshoe { get; set; }
        public byte Program2_HITelecoil { get; set; }
        public byte Program2_EQEnable { get; set; }
        public byte Program3_IsActive { get; set; }
        public byte Program3_IsSelectable { get; set; }
        public byte Program3_ExtAudioInput { get; set; }
        public byte Program3_RCUMLX { get; set; }
        public byte Program3_CROSEnabled { get; set; }
        public byte Program3_CROSVCAvailable { get; set; }
        public byte Program3_VCAvailable { get; set; }
        public byte Program3_SCAvailable { get; set; }
        public byte Program3_SoundControlShape { get; set; }
        public byte Program3_TinnitusMaskerVCAvailable { get; set; }
        public byte Program3_ProgramNameLabel { get; set; }
        public byte Program3_WLPhoneInput { get; set; }
        public byte Program3_HIAudioshoe { get; set; }
        public byte Program3_HITelecoil { get; set; }
        public byte Program3_EQEnable { get; set; }
        public byte Program4_IsActive { get; set; }
        public byte Program4_IsSelectable { get; set; }
        public byte Program4_ExtAudioInput { get; set; }
        public byte Program4_RCUMLX { get; set; }
        public byte Program4_CROSEnabled { get; set; }
        public byte Program4_CROSVCAvailable { get; set; }
        public byte Program4_VCAvailable { get; set; }
        public byte Program4_SCAvailable { get; set; }
        public byte Program4_SoundControlShape { get; set; }
        public byte Program4_TinnitusMaskerVCAvailable { get; set; }
        public byte Program4_ProgramNameLabel { get; set; }
        public byte Program4_WLPhoneInput { get; set; }
        public byte Program4_HIAudioshoe { get; set; }
        public byte Program4_HITelecoil { get; set; }
        public byte Program4_EQEnable { get; set; }
        public byte Program5_IsActive { get; set; }
        public byte Program5_IsSelectable { get; set; }
        public byte Program5_ExtAudioInput { get; set; }
        public byte Program5_RCUMLX { get; set; }
        public byte Program5_CROSEnabled { get; set; }
        public byte Program5_CROSVCAvailable { get; set; }
        public byte Program5_VCAvailable { get; set; }
        public byte Program5_SCAvailable { get; set; }
        public byte Program5_SoundControlShape { get; set; }
        public byte Program5_TinnitusMaskerVCAvailable { get; set; }
        public byte Program5_ProgramNameLabel { get; set; }
        public byte Program5_WLPhoneInput { get; set; }
        public byte Program5_HIAudioshoe { get; set; }
        public byte Program5_HITelecoil { get; set; }
        public byte Program5_EQEnable { get; set; }
        public byte Program6_IsActive { get; set; }
        public byte Program6_IsSelectable { get; set; }
        public byte Program6_ExtAudioInput { get; set; }
        public byte Program6_RCUMLX { get; set; }
        public byte Program6_CROSEnabled { get; set; }
        public byte Program6_CROSVCAvailable { get; set; }
        public byte Program6_VCAvailable { get; set; }
        public byte Program6_SCAvailable { get; set; }
        public byte Program6_SoundControlShape { get; set; }
        public byte Program6_TinnitusMaskerVCAvailable { get; set; }
        public byte Program6_ProgramNameLabel { get; set; }
        public byte Program6_WLPhoneInput { get; set; }
        public byte Program6_HIAudioshoe { get; set; }
        public byte Program6_HITelecoil { get; set; }
        public byte Program6_EQEnable { get; set; }

        /// <summary>
        /// Firmware 5 has no NELE flag; its bit stays 0.
        /// </summary>
        public byte[] ToByteArrayFW5()
        {
            return ToByteArray(false);
        }

        public byte[] ToByteArrayFW6()
        {
            // Only here does NELEAvailable reach bit 7 of register 2.
            return ToByteArray(true);
        }

        /// <summary>
        /// 25 registers of three bytes, each written highest byte first; the fields of a register
        /// fill it from its lowest bit in the order the interface declares them. Registers 12-24
        /// hold nothing the app reads and stay 0.
        /// </summary>
        private byte[] ToByteArray(bool withNele)
        {
            // The int holds 24 bits per register; its top byte is never written out.
            var registers = new int[25];
            // CheckSumPart1 fills the lowest bits, so parts 0x11, 0x22, 0x33 make 0x332211,
            // written as 33 22 11.
            registers[0] = Pack((CheckSumPart1, 8), (CheckSumPart2, 8), (CheckSumPart3, 8));
            // Minor version fills bits 0-7, major 8-15 and the count 16-21; the defaults give
            // 0x190100, written as 19 01 00.
            registers[1] = Pack((TemplateMinorVersion, 8), (TemplateMajorVersion, 8), (ConfigRegisterCount, 6));
            // Brand fills bits 0-5, then the neutral flag at bit 6, NELE at 7, firmware minor at
            // 8-15 and major at 16-23. The defaults give 05 00 01.
            registers[2] = Pack((BrandCode, 6), (NeutralBrandFlag, 1), (withNele ? NELEAvailable : (byte)0, 1), (FirmwareMinorVersion, 8), (FirmwareMajorVersion, 8));
            // The flags take bits 0-15, with the two-bit own voice training field at bits 3-4;
            // Platform takes bits 16-23.
            registers[3] = Pack((SmartPairingEnabled, 1), (BinauralFitted, 1), (BoostRequested, 1), (OwnVoiceDetectionTraining, 2), (StandbyDecoupled, 1),
                (CROSStreamingDevice, 1), (ClusterFittedDevice, 1), (ARCEnabled, 1), (DesktopMicrophoneEnabled, 1), (IntelliLookAvailable, 1),
                (IntelliZoomAvailable, 1), (SideLookAvailable, 1), (ARCPairingAcousticallyDisabled, 1), (ARCPairingOverRFDisabled, 1),
                (ARCPairingOverMIDisabled, 1), (Platform, 8));
            // Six 4-bit fields fill bits 0-23, each value cut to its low four bits.
            registers[4] = Pack((VCStepSize, 4), (SCStepSize, 4), (TinVCStepSize, 4), (IntelliZoomMaxPosition, 4), (IntelliZoomDefaultPosition, 4), (StaticARCChannel, 4));
            // Indicators 1-16 fill bits 0-15. The five single flags follow at 16-20, the battery
            // type at 21-22 and EQMode at 23.
            registers[5] = Pack(Enumerable.Range(1, 16).Select(i => (Get($"Indicator{i}Available"), 1))
                .Concat(new[] { (VolumeControlDecoupled, 1), (TinnitusVolumeControlDecoupled, 1), (AutomaticActivityDetection, 1), (FineTuningEnabled, 1), (FitBitEnabled, 1), (BatteryType, 2), (EQMode, 1) }).ToArray());
            // Programs 1 to 6 go into registers 6 to 11.
            for (var program = 1; program <= 6; program++)
            {
                // Builds the property name for the current program, so Field("IsActive") in pass 2
                // reads Program2_IsActive.
                byte Field(string name) => Get($"Program{program}_{name}");
                // The (0, 2) entry keeps bits 6-7 zero. Program 1's defaults set bits 0, 1, 8 and
                // 9 and put label 1 at bit 14, giving 0x004303, written as 00 43 03.
                registers[5 + program] = Pack((Field("IsActive"), 1), (Field("IsSelectable"), 1), (Field("ExtAudioInput"), 1), (Field("RCUMLX"), 1),
                    (Field("CROSEnabled"), 1), (Field("CROSVCAvailable"), 1), (0, 2), (Field("VCAvailable"), 1), (Field("SCAvailable"), 1),
                    (Field("SoundControlShape"), 3), (Field("TinnitusMaskerVCAvailable"), 1), (Field("ProgramNameLabel"), 6), (Field("WLPhoneInput"), 1),
                    (Field("HIAudioshoe"), 1), (Field("HITelecoil"), 1), (Field("EQEnable"), 1));
            }

            // Each register becomes its bits 16-23, 8-15 and 0-7 in that order, 25 × 3 = 75 bytes.
            return registers.SelectMany(r => new[] { (byte)(r >> 16), (byte)(r >> 8), (byte)r }).ToArray();
        }

        private byte Get(string property)
        {
            // Looks the name up on the interface, so the property must be declared there. An
            // unknown name makes GetProperty return null and the call throw, and the unboxing cast
            // needs a byte property.
            return (byte)typeof(IMockConfigurationFileData).GetProperty(property).GetValue(this);
        }

        private static int Pack(params (byte Value, int Bits)[] fields)
        {
            int register = 0, bit = 0;
            foreach (var (value, bits) in fields)
            {
                // Each value is cut to its width before shifting, so a 6-bit label of 70 writes 6
                // and never spills into the next field.
                register |= (value & ((1 << bits) - 1)) << bit;
                bit += bits;
            }

            return register;
        }
    }
}
