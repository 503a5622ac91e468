/*
 * Mock active program info of a Hi device. Each field is a settable byte except OperationTime, and
 * ToByteArrayFW5 and ToByteArrayFW6 turn the set into raw bytes in two layouts.
 */
namespace BluetoothLE.Core.DeviceMock.Data
{
    public interface IMockActiveProgramInfoData
    {
        /// <summary>
        /// Every byte property holds 0 to 255, so a wider value will not fit.
        /// </summary>
        byte CurrentVCPosition { get; set; }
        byte CurrentProgram { get; set; }
        byte StandBy { get; set; }
        byte SoundBalance { get; set; }
        byte AudioShoe { get; set; }
        byte TCoil { get; set; }
        byte MixMode { get; set; }
        byte CurrentTinitusPosition { get; set; }
        byte IntelliZoom { get; set; }
        byte ReceiverMute { get; set; }
        byte MicrophoneMute { get; set; }
        byte BatteryStatus { get; set; }
        byte LowBatteryBeepInterval { get; set; }
        byte Fb4HClassifier { get; set; }
        byte NewFb4HData { get; set; }
        byte AudioStreamingSource { get; set; }
        byte SystemSoundHPChangeEnabled { get; set; }
        byte SystemSoundPowerOnOfEnabled { get; set; }
        byte SystemSoundIZoomUpDownLimitEnabled { get; set; }
        byte SystemSoundVCSCChangeEnabled { get; set; }
        byte SystemSoundVCSCUpDownLimitEnabled { get; set; }
        byte SystemSoundVCSCDefaultEnabled { get; set; }
        byte SystemSoundLowBatEnabled { get; set; }
        byte FineTuningGain { get; set; }
        byte FineTunignSoundBalance { get; set; }
        byte CROSLevel { get; set; }
        byte MicrophoneAttenuation { get; set; }
        /// <summary>
        /// OperationTime is the only uint, so it takes four bytes where every other field takes
        /// one, and any byte layout must allow for that.
        /// </summary>
        uint OperationTime { get; set; }
        byte GainBand1 { get; set; }
        byte GainBand2 { get; set; }
        byte GainBand3 { get; set; }
        byte GainBand4 { get; set; }
        byte SLNF { get; set; }
        byte NELE { get; set; }
        byte PowerOnDelay { get; set; }
        byte ArcAdress { get; set; }

        /// <summary>
        /// Adding a property here means deciding whether and where each of the two serializers
        /// writes it.
        /// </summary>
        byte[] ToByteArrayFW5();
        byte[] ToByteArrayFW6();
    }
}
