/*
 * Declares a mutable model of a mock device's configuration file, with every field held as one
 * byte, plus two methods that turn the model into a byte array. The fields fall into groups: a
 * three-part checksum, template and firmware version bytes, a register count, device-level
 * settings and availability flags, step sizes and positions, sixteen indicator flags, and six
 * identical per-program blocks. Every property has both a getter and a setter, so a caller can
 * fill the object field by field. It can then ask for either byte-array form.
 */
namespace BluetoothLE.Core.DeviceMock.Data
{
    public interface IMockConfigurationFileData
    {
        /// <summary>
        /// The checksum is carried as three separate byte properties rather than one wider value,
        /// so code that computes or checks it must set or read all three parts together.
        /// </summary>
        byte CheckSumPart1 { get; set; }
        byte CheckSumPart2 { get; set; }
        byte CheckSumPart3 { get; set; }
        /// <summary>
        /// The template version is split into a minor and a major byte, declared minor first; the
        /// firmware version further down follows the same minor-then-major order.
        /// </summary>
        byte TemplateMinorVersion { get; set; }
        byte TemplateMajorVersion { get; set; }
        /// <summary>
        /// Every member here is a byte, including the flag-like ones, so a caller can store any
        /// value from 0 to 255; the interface itself does not limit flags to 0 and 1.
        /// </summary>
        byte ConfigRegisterCount { get; set; }
        byte BrandCode { get; set; }
        byte NeutralBrandFlag { get; set; }
        byte NELEAvailable { get; set; }
        byte FirmwareMinorVersion { get; set; }
        byte FirmwareMajorVersion { get; set; }
        byte SmartPairingEnabled { get; set; }
        byte BinauralFitted { get; set; }
        byte BoostRequested { get; set; }
        byte OwnVoiceDetectionTraining { get; set; }
        byte StandbyDecoupled { get; set; }
        byte CROSStreamingDevice { get; set; }
        byte ClusterFittedDevice { get; set; }
        byte ARCEnabled { get; set; }
        byte DesktopMicrophoneEnabled { get; set; }
        byte IntelliLookAvailable { get; set; }
        byte IntelliZoomAvailable { get; set; }
        byte SideLookAvailable { get; set; }
        byte ARCPairingAcousticallyDisabled { get; set; }
        byte ARCPairingOverRFDisabled { get; set; }
        byte ARCPairingOverMIDisabled { get; set; }
        byte Platform { get; set; }
        /// <summary>
        /// Step sizes and the positions that follow are also single bytes, so any value above 255
        /// cannot be represented and must be handled before assignment.
        /// </summary>
        byte VCStepSize { get; set; }
        byte SCStepSize { get; set; }
        byte TinVCStepSize { get; set; }
        byte IntelliZoomMaxPosition { get; set; }
        byte IntelliZoomDefaultPosition { get; set; }
        byte StaticARCChannel { get; set; }
        /// <summary>
        /// Sixteen indicator availability bytes, Indicator1Available through Indicator16Available,
        /// are separate properties rather than an array, so reaching one by number needs explicit
        /// per-property code.
        /// </summary>
        byte Indicator1Available { get; set; }
        byte Indicator2Available { get; set; }
        byte Indicator3Available { get; set; }
        byte Indicator4Available { get; set; }
        byte Indicator5Available { get; set; }
        byte Indicator6Available { get; set; }
        byte Indicator7Available { get; set; }
        byte Indicator8Available { get; set; }
        byte Indicator9Available { get; set; }
        byte Indicator10Available { get; set; }
        byte Indicator11Available { get; set; }
        byte Indicator12Available { get; set; }
        byte Indicator13Available { get; set; }
        byte Indicator14Available { get; set; }
        byte Indicator15Available { get; set; }
        byte Indicator16Available { get; set; }
        byte VolumeControlDecoupled { get; set; }
        byte TinnitusVolumeControlDecoupled { get; set; }
        byte AutomaticActivityDetection { get; set; }
        byte FineTuningEnabled { get; set; }
        byte FitBitEnabled { get; set; }
        byte BatteryType { get; set; }
        byte EQMode { get; set; }
        /// <summary>
        /// Each of Program1 through Program6 declares the same fifteen fields in the same order,
        /// from IsActive to EQEnable; a new per-program field has to be added to all six blocks to
        /// keep them aligned.
        /// </summary>
        byte Program1_IsActive { get; set; }
        byte Program1_IsSelectable { get; set; }
        byte Program1_ExtAudioInput { get; set; }
        byte Program1_RCUMLX { get; set; }
        byte Program1_CROSEnabled { get; set; }
        byte Program1_CROSVCAvailable { get; set; }
        byte Program1_VCAvailable { get; set; }
        byte Program1_SCAvailable { get; set; }
        byte Program1_SoundControlShape { get; set; }
        byte Program1_TinnitusMaskerVCAvailable { get; set; }
        byte Program1_ProgramNameLabel { get; set; }
        byte Program1_WLPhoneInput { get; set; }
        byte Program1_HIAudioshoe { get; set; }
        byte Program1_HITelecoil { get; set; }
        byte Program1_EQEnable { get; set; }
        /// <summary>
        /// Program 2 block, matching the Program1 field order one for one.
        /// </summary>
        byte Program2_IsActive { get; set; }
        byte Program2_IsSelectable { get; set; }
        byte Program2_ExtAudioInput { get; set; }
        byte Program2_RCUMLX { get; set; }
        byte Program2_CROSEnabled { get; set; }
        byte Program2_CROSVCAvailable { get; set; }
        byte Program2_VCAvailable { get; set; }
        byte Program2_SCAvailable { get; set; }
        byte Program2_SoundControlShape { get; set; }
        byte Program2_TinnitusMaskerVCAvailable { get; set; }
        byte Program2_ProgramNameLabel { get; set; }
        byte Program2_WLPhoneInput { get; set; }
        byte Program2_HIAudioshoe { get; set; }
        byte Program2_HITelecoil { get; set; }
        byte Program2_EQEnable { get; set; }
        /// <summary>
        /// Program 3 block, same fifteen fields in the same order.
        /// </summary>
        byte Program3_IsActive { get; set; }
        byte Program3_IsSelectable { get; set; }
        byte Program3_ExtAudioInput { get; set; }
        byte Program3_RCUMLX { get; set; }
        byte Program3_CROSEnabled { get; set; }
        byte Program3_CROSVCAvailable { get; set; }
        byte Program3_VCAvailable { get; set; }
        byte Program3_SCAvailable { get; set; }
        byte Program3_SoundControlShape { get; set; }
        byte Program3_TinnitusMaskerVCAvailable { get; set; }
        byte Program3_ProgramNameLabel { get; set; }
        byte Program3_WLPhoneInput { get; set; }
        byte Program3_HIAudioshoe { get; set; }
        byte Program3_HITelecoil { get; set; }
        byte Program3_EQEnable { get; set; }
        /// <summary>
        /// Program 4 block, same fifteen fields in the same order.
        /// </summary>
        byte Program4_IsActive { get; set; }
        byte Program4_IsSelectable { get; set; }
        byte Program4_ExtAudioInput { get; set; }
        byte Program4_RCUMLX { get; set; }
        byte Program4_CROSEnabled { get; set; }
        byte Program4_CROSVCAvailable { get; set; }
        byte Program4_VCAvailable { get; set; }
        byte Program4_SCAvailable { get; set; }
        byte Program4_SoundControlShape { get; set; }
        byte Program4_TinnitusMaskerVCAvailable { get; set; }
        byte Program4_ProgramNameLabel { get; set; }
        byte Program4_WLPhoneInput { get; set; }
        byte Program4_HIAudioshoe { get; set; }
        byte Program4_HITelecoil { get; set; }
        byte Program4_EQEnable { get; set; }
        byte Program5_IsActive { get; set; }
        byte Program5_IsSelectable { get; set; }
        byte Program5_ExtAudioInput { get; set; }
        byte Program5_RCUMLX { get; set; }
        byte Program5_CROSEnabled { get; set; }
        byte Program5_CROSVCAvailable { get; set; }
        byte Program5_VCAvailable { get; set; }
        byte Program5_SCAvailable { get; set; }
        byte Program5_SoundControlShape { get; set; }
        byte Program5_TinnitusMaskerVCAvailable { get; set; }
        byte Program5_ProgramNameLabel { get; set; }
        byte Program5_WLPhoneInput { get; set; }
        byte Program5_HIAudioshoe { get; set; }
        byte Program5_HITelecoil { get; set; }
        byte Program5_EQEnable { get; set; }
        /// <summary>
        /// Program 6 is the last block; no seventh program is declared.
        /// </summary>
        byte Program6_IsActive { get; set; }
        byte Program6_IsSelectable { get; set; }
        byte Program6_ExtAudioInput { get; set; }
        byte Program6_RCUMLX { get; set; }
        byte Program6_CROSEnabled { get; set; }
        byte Program6_CROSVCAvailable { get; set; }
        byte Program6_VCAvailable { get; set; }
        byte Program6_SCAvailable { get; set; }
        byte Program6_SoundControlShape { get; set; }
        byte Program6_TinnitusMaskerVCAvailable { get; set; }
        byte Program6_ProgramNameLabel { get; set; }
        byte Program6_WLPhoneInput { get; set; }
        byte Program6_HIAudioshoe { get; set; }
        byte Program6_HITelecoil { get; set; }
        byte Program6_EQEnable { get; set; }

        /// <summary>
        /// Two byte-array producers distinguished only by their FW5 and FW6 suffixes; the interface
        /// does not say how their layouts differ, so each caller must choose one explicitly.
        /// </summary>
        byte[] ToByteArrayFW5();
        byte[] ToByteArrayFW6();
    }
}
