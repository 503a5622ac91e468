/*
 * Holds the active program state of a simulated device with default values and writes it as the
 * 17-byte firmware-5 or 20-byte firmware-6 answer. Each ToByteArray method starts from a zeroed
 * array and takes field places from a freshly built block object of its version. Every property
 * goes through Put into SetField, which positions the bits by the block's place and the field's
 * bit index. Helpers shared by both versions take the V5 block types and are also handed the V6
 * blocks. Where writes overlap, the later one wins, so the order of calls matters.
 */
using System;
using Foundation.Core.BusinessLayer.DataStructures;
using V5 = BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5;
using V6 = BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6;

namespace BluetoothLE.Core.DeviceMock.Data
{
    /// <summary>
    /// The active program state of the simulated devices, serialized as the hearing instrument
    /// sends it: each field at the place its firmware's block classes (D10.V5, D10.V6) give it,
    /// the whole answer little endian (the parsers reverse it before reading).
    /// </summary>
    public class MockActiveProgramInfoData : IMockActiveProgramInfoData
    {
        /// <summary>
        /// Answer sizes in bytes; SetField counts each block's place from the end of the array, so
        /// these must match each version's block layout.
        /// </summary>
        private const int LengthFW5 = 17;
        private const int LengthFW6 = 20;

        /// <summary>
        /// Properties with initializers start nonzero; all others start at 0 and write zero bits.
        /// </summary>
        public byte CurrentVCPosition { get; set; } = 8;
        public byte CurrentProgram { get; set; }
        public byte StandBy { get; set; }
        public byte SoundBalance { get; set; } = 7;
        public byte AudioShoe { get; set; }
        public byte TCoil { get; set; }
        public byte MixMode { get; set; }
        public byte CurrentTinitusPosition { get; set; }
        public byte IntelliZoom { get; set; }
        public byte ReceiverMute { get; set; }
        public byte MicrophoneMute { get; set; }
        public byte BatteryStatus { get; set; } = 5;
        public byte LowBatteryBeepInterval { get; set; }
        public byte Fb4HClassifier { get; set; }
        public byte NewFb4HData { get; set; }
        public byte AudioStreamingSource { get; set; }
        public byte SystemSoundHPChangeEnabled { get; set; } = 1;
        public byte SystemSoundPowerOnOfEnabled { get; set; } = 1;
        public byte SystemSoundIZoomUpDownLimitEnabled { get; set; }
        public byte SystemSoundVCSCChangeEnabled { get; set; } = 1;
        public byte SystemSoundVCSCUpDownLimitEnabled { get; set; }
        public byte SystemSoundVCSCDefaultEnabled { get; set; }
        public byte SystemSoundLowBatEnabled { get; set; } = 1;
        public byte FineTuningGain { get; set; }
        public byte FineTunignSoundBalance { get; set; }
        public byte CROSLevel { get; set; }
        public byte MicrophoneAttenuation { get; set; }
        public uint OperationTime { get; set; }
        public byte GainBand1 { get; set; }
        public byte GainBand2 { get; set; }
        public byte GainBand3 { get; set; }
        public byte GainBand4 { get; set; }
        public byte SLNF { get; set; } = 15;
        public byte NELE { get; set; }
        public byte PowerOnDelay { get; set; }
        public byte ArcAdress { get; set; }

        public byte[] ToByteArrayFW5()
        {
            // Every byte not covered by a field below stays 0.
            var data = new byte[LengthFW5];
            var b = new V5.ActiveProgramInfoBlock();
            PutUserControl(data, b.UserControl);
            Put(data, b.PowerManagement, b.PowerManagement.BatteryStatus, BatteryStatus);
            Put(data, b.PowerManagement, b.PowerManagement.LowBatteryInterval, LowBatteryBeepInterval);
            Put(data, b.Classifier, b.Classifier.Classifier, Fb4HClassifier);
            Put(data, b.Classifier, b.Classifier.Fb4HData, NewFb4HData);
            Put(data, b.AudioStreamingSources, b.AudioStreamingSources.AudioStreamingSource, AudioStreamingSource);
            PutSystemSounds(data, b.SystemSounds);
            Put(data, b.Finetuning, b.Finetuning.Gain, FineTuningGain);
            Put(data, b.Finetuning, b.Finetuning.SoundBalance, FineTunignSoundBalance);
            PutAudioLevelAndOperationTime(data, b);
            PutTeleAudiology(data, b.TeleAudiology);
            return data;
        }

        public byte[] ToByteArrayFW6()
        {
            // Unlike firmware 5, no Fb4HClassifier or fine tuning values are written here, but
            // SLNF, NELE, PowerOnDelay and ArcAdress are added.
            var data = new byte[LengthFW6];
            // The version 6 parser reads the audio levels and the operation time at their version
            // 5 places; the version 6 fields written after them take precedence where they meet.
            PutAudioLevelAndOperationTime(data, new V5.ActiveProgramInfoBlock());
            var b = new V6.ActiveProgramInfoBlock();
            PutUserControl(data, b.UserControl);
            Put(data, b.UserControl, b.UserControl.Slnf, SLNF);
            Put(data, b.UserControl, b.UserControl.Nele, NELE);
            Put(data, b.PowerManagement, b.PowerManagement.BatteryStatus, BatteryStatus);
            Put(data, b.PowerManagement, b.PowerManagement.LowBatteryInterval, LowBatteryBeepInterval);
            Put(data, b.PowerManagement, b.PowerManagement.PowerOnDelay, PowerOnDelay);
            Put(data, b.Classifier, b.Classifier.Fb4HData, NewFb4HData);
            Put(data, b.AudioStreamingSources, b.AudioStreamingSources.AudioStreamingSource, AudioStreamingSource);
            PutSystemSounds(data, b.SystemSounds);
            PutTeleAudiology(data, b.TeleAudiology);
            Put(data, b.ArcBlock, b.ArcBlock.ArcAddress, ArcAdress);
            return data;
        }

        private void PutUserControl(byte[] data, V5.UserControlBlock block)
        {
            Put(data, block, block.CurrentVcPosition, CurrentVCPosition);
            Put(data, block, block.CurrentProgram, CurrentProgram);
            Put(data, block, block.StandBy, StandBy);
            Put(data, block, block.SoundBalance, SoundBalance);
            Put(data, block, block.AudioShoeDetected, AudioShoe);
            Put(data, block, block.TCoilDetected, TCoil);
            Put(data, block, block.MixMode, MixMode);
            Put(data, block, block.TinnitusVc, CurrentTinitusPosition);
            Put(data, block, block.IntelliZoom, IntelliZoom);
            Put(data, block, block.ReceiverMuted, ReceiverMute);
            Put(data, block, block.MicMuted, MicrophoneMute);
        }

        private void PutSystemSounds(byte[] data, V5.SystemSoundsBlock block)
        {
            Put(data, block, block.HpChange, SystemSoundHPChangeEnabled);
            Put(data, block, block.PowerOnOff, SystemSoundPowerOnOfEnabled);
            Put(data, block, block.IZoomUpDownLimit, SystemSoundIZoomUpDownLimitEnabled);
            Put(data, block, block.VcScChange, SystemSoundVCSCChangeEnabled);
            Put(data, block, block.VcScUpDownLimit, SystemSoundVCSCUpDownLimitEnabled);
            Put(data, block, block.VcScDefault, SystemSoundVCSCDefaultEnabled);
            Put(data, block, block.LowBattery, SystemSoundLowBatEnabled);
        }

        private void PutAudioLevelAndOperationTime(byte[] data, V5.ActiveProgramInfoBlock b)
        {
            Put(data, b.AudioLevel, b.AudioLevel.CrossLevel, CROSLevel);
            Put(data, b.AudioLevel, b.AudioLevel.MicrophoneAttenuation, MicrophoneAttenuation);
            // The uint is cast to int, but SetField takes bits with a shift and a mask, so the low
            // 32 bits arrive unchanged; 0x80000000 still sets bit 31.
            Put(data, b.OperationTime, b.OperationTime.OperationTime, (int)OperationTime);
        }

        private void PutTeleAudiology(byte[] data, V5.TeleAudiologyBlock block)
        {
            Put(data, block, block.GainBand1, GainBand1);
            Put(data, block, block.GainBand2, GainBand2);
            Put(data, block, block.GainBand3, GainBand3);
            Put(data, block, block.GainBand4, GainBand4);
        }

        /// <summary>
        /// Both overloads forward only the field's bit index and length, so BlockInt and BlockBool
        /// fields are written alike.
        /// </summary>
        private static void Put(byte[] data, BaseBlock block, BlockInt field, int value)
        {
            SetField(data, block, field.BitIndex, field.BitLength, value);
        }

        private static void Put(byte[] data, BaseBlock block, BlockBool field, int value)
        {
            SetField(data, block, field.BitIndex, field.BitLength, value);
        }

        /// <summary>
        /// Writes a field into an answer in sent (little endian) order. A block's bit 0 is the
        /// lowest bit of its last byte once the answer is reversed, which is the first byte of the
        /// block's place counted from the end of the sent answer.
        /// </summary>
        internal static void SetField(byte[] data, BaseBlock block, int bitIndex, int bitLength, int value)
        {
            // Each bit is set or cleared, so writing a field replaces its old bits, and value bits
            // above bitLength are ignored. Take a 17-byte answer, a block with StartIndex 2 and
            // Length 3, bitIndex 10, bitLength 4 and value 5. Every bit lands in byte 17 - 5 + 1 =
            // 13, setting masks 4 and 16 and clearing 8 and 32.
            for (var i = 0; i < bitLength; i++)
            {
                var bit = bitIndex + i;
                var index = data.Length - (block.StartIndex + block.Length) + bit / 8;
                var mask = (byte)(1 << (bit % 8));
                data[index] = ((value >> i) & 1) != 0 ? (byte)(data[index] | mask) : (byte)(data[index] & ~mask);
            }
        }
    }
}
