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
        public byte ConfigRegisterCount { get; set; } = 146;
        public byte BrandCode { get; set; } = 1;
        public byte NeutralBrandFlag { get; set; }
        public byte NELEAvailable { get; set; }
        public byte FirmwareMinorVersion { get; set; }
        public byte FirmwareMajorVersion { get; set; } = 5;
        public byte SmartPairingEnabled { get; set; }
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
        public byte Program1_ProgramNameLabel { get; set; }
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
        public byte Program2_ProgramNameLabel { get; set; } = 1;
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
        /// One byte per register, in the order the interface declares them (the checksum first,
        /// then the header and the six programs).
        /// </summary>
        public byte[] ToByteArrayFW5()
        {
            return typeof(IMockConfigurationFileData).GetProperties().Select(p => (byte)p.GetValue(this)).ToArray();
        }

        /// <summary>
        /// Firmware 6 keeps the register layout of firmware 5.
        /// </summary>
        public byte[] ToByteArrayFW6()
        {
            return ToByteArrayFW5();
        }
    }
}
