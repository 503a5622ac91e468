/*
 * Bit helpers for building control tones: MSB-first bit extraction, interleaving of command and
 * CRC bits, and a CRC-8.
 */
namespace Acoustic.Core.BusinessLayer.ToneGeneration
{
    public class Utilities
    {
        public byte InvertByteValue(byte input)
        {
            // Any value other than 1, not only 0, becomes 1.
            return input == 1 ? (byte) 0 : (byte) 1;
        }

        public byte GetBitByIndex(byte data, int index)
        {
            // Index 0 is the most significant bit, so 0xA0 at index 2 gives 1. Indexes outside 0
            // to 7 return 0.
            if (index > 7 || index < 0) return 0;

            var value = 0x80 >> index;
            return ((byte) ((data & value) >> 7 - index));
        }

        public byte[] ConstructDataAForControlTone(byte data, byte crc, int bitOffset)
        {
            // C# evaluates the elements left to right, so each pair reads both bytes at the same
            // offset before the post-increment.
            return new[]
            {
                GetBitByIndex(data, bitOffset), GetBitByIndex(crc, bitOffset++),
                GetBitByIndex(data, bitOffset), GetBitByIndex(crc, bitOffset++),
                GetBitByIndex(data, bitOffset), GetBitByIndex(crc, bitOffset++),
                GetBitByIndex(data, bitOffset), GetBitByIndex(crc, bitOffset)
            };
        }

        public byte[] ConstructDataBForControlTone(byte data, byte crc, int bitOffset)
        {
            return new[]
            {
                GetBitByIndex(crc, bitOffset), GetBitByIndex(data, bitOffset++),
                GetBitByIndex(crc, bitOffset), GetBitByIndex(data, bitOffset++),
                GetBitByIndex(crc, bitOffset), GetBitByIndex(data, bitOffset++),
                GetBitByIndex(crc, bitOffset), GetBitByIndex(data, bitOffset)
            };
        }

        public byte CalculateCrc8(byte data)
        {
            byte crc = 0;
            // Bitwise CRC-8 with polynomial 0x07, starting value 0 and MSB first. For example,
            // data 0x01 leaves the register at 0 until the last bit and then gives 0x07.
            for (var i = 8; i > 0; i--)
            {
                crc = (((crc & 0x80) >> 7) ^ ((data & (1 << (i - 1))) >> (i - 1)))!=0
                    ? (byte) ((crc << 1) ^ 0x07)
                    : (byte) (crc << 1);
            }
            return crc;
        }
    }
}
