/*
 * Encodes a four-band equalizer setting for one ear as a five-byte write. The constructor pulls
 * four band values out of a dictionary into Value1 to Value4, and GetCommandString packs them bit
 * by bit behind the classifier and header bytes.
 */
using System.Collections.Generic;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
    public class FourBandEqualizerCommand : BleCommand
    {
        public FourBandEqualizerCommand(IDictionary<EnumFourBandEqualizer, int> value, EnumEarSide hiSide) : base(value, hiSide)
        {
            Value1 = GetFourBandValue(value, EnumFourBandEqualizer.HighPass);
            Value2 = GetFourBandValue(value, EnumFourBandEqualizer.Low);
            Value3 = GetFourBandValue(value, EnumFourBandEqualizer.High);
            Value4 = GetFourBandValue(value, EnumFourBandEqualizer.Volume);
            Value5 = Value6 = 0;

            CommandId = 1;
			Classifier = EnumCommandClassifier.ObeFourBandEqualizerControlCommand;
			ServiceUuid = Configuration.Services.TaltalinHi;
            CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;

            Operation = EnumBleOperation.Write;
        }

        /// <summary>
        /// Looks up one band. A band missing from the dictionary takes the Volume entry's value,
        /// and if Volume is missing as well, TryGetValue leaves 0.
        /// </summary>
        private byte GetFourBandValue(IDictionary<EnumFourBandEqualizer, int> values, EnumFourBandEqualizer band)
        {
            int defaultValue;
            values.TryGetValue(EnumFourBandEqualizer.Volume, out defaultValue);
            byte value = (byte)defaultValue;
            foreach (var fourBandValue in values)
            {
                if (fourBandValue.Key == band)
                {
                    value = (byte)fourBandValue.Value;
                    // The three masks clear bits 5, 6 and 7 and keep the low five bits of the
                    // two's-complement byte, so -3 casts to 253 (0xFD) and becomes 29 (0x1D).
                    if (fourBandValue.Value < 0)
                    {
                        value = (byte)(value & 223);
                        value = (byte)(value & 191);
                        value = (byte) (value & 127);
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Value1 fills bits 0-4 of the last byte. Value2's low three bits sit at the top of the
        /// last byte and its high two bits at the bottom of the fourth. Value3 fills bits 2-6 of
        /// the fourth. Value4's low bit goes in bit 7 of the fourth and the rest below
        /// SoundIndicator in the third; the byte casts drop any overflow.
        /// </summary>
        public override byte[] GetCommandString()
        {
            return new[]
            {
                (byte)Classifier, 
                (byte)((byte)Trigger | (byte)Ack | CommandId), 
                (byte)((byte)SoundIndicator << 7 | Value4 >> 1), 
                (byte)(Value4 << 7 | Value3 << 2 | Value2 >> 3), 
                (byte) (Value2 << 5 | Value1) 
            };
        }
    }
}
