using System;
using System.Linq;
using System.Text;
using Foundation.Core.BusinessLayer.DataStructures;

namespace Foundation.Core.BusinessLayer.AnswerParser
{
    /// <summary>
    /// Conversions of the raw answers of the hearing instruments. Multi-byte numbers arrive little
    /// endian; a block's bytes read as one big-endian number whose bit 0 is the lowest bit of its
    /// last byte (the active program info is reversed by its parser before its blocks are cut).
    /// </summary>
    public class AnswerParserUtils
    {
        /// <summary>
        /// "0100..." to bytes, eight characters a byte, the first character the highest bit; a
        /// last incomplete byte is filled up with zeros.
        /// </summary>
        public byte[] BinaryStringToByteArray(string binaryString)
        {
            var padded = binaryString.PadRight((binaryString.Length + 7) / 8 * 8, '0');
            var bytes = new byte[padded.Length / 8];
            for (var i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(padded.Substring(i * 8, 8), 2);
            }

            return bytes;
        }

        public bool ByteArrayToBool(byte[] data)
        {
            return data != null && data.Any(b => b != 0);
        }

        public int ByteArrayToInt(byte[] data)
        {
            if (data == null || data.Length == 0 || data.Length > 4)
            {
                throw new AnswerParserException("ByteArrayToInt() needs one to four bytes");
            }

            var value = 0;
            for (var i = data.Length - 1; i >= 0; i--)
            {
                value = (value << 8) | data[i];
            }

            return value;
        }

        public string ByteArrayToString(byte[] data)
        {
            return data == null ? null : Encoding.UTF8.GetString(data).TrimEnd('\0');
        }

        public int Convert4BitsToInteger(byte value, bool upperNibble)
        {
            return upperNibble ? value >> 4 : value & 0x0F;
        }

        public double Convert4BitsToDouble(byte value, double stepSize, bool upperNibble)
        {
            return Convert4BitsToInteger(value, upperNibble) * stepSize;
        }

        public double ConvertByteToDouble(byte value, double stepSize)
        {
            return value * stepSize;
        }

        /// <summary>
        /// Reads a field whose highest set bit is its sign bit as a two's complement number, e.g.
        /// a 5-bit 28 as -4.
        /// </summary>
        public int ConvertTwosComplementToUnsignedInteger(int value)
        {
            var width = 0;
            while (width < 31 && value >> width != 0)
            {
                width++;
            }

            return width == 0 ? 0 : value - (1 << width);
        }

        /// <summary>
        /// Cuts the block's bytes out of the answer into the block's ByteArray.
        /// </summary>
        public BaseBlock GetByteBlock(BaseBlock block, byte[] answerData)
        {
            if (answerData == null || block.StartIndex + block.Length > answerData.Length)
            {
                throw new AnswerParserException(
                    $"GetByteBlock() answer of {answerData?.Length ?? 0} bytes has no block at {block.StartIndex}+{block.Length}");
            }

            block.ByteArray = answerData.Skip(block.StartIndex).Take(block.Length).ToArray();
            return block;
        }

        public BlockInt GetBlockInt(BlockInt field, byte[] blockData)
        {
            field.Value = (int)GetBits(blockData, field.BitIndex, field.BitLength);
            return field;
        }

        public BlockBool GetBlockBool(BlockBool field, byte[] blockData)
        {
            field.Value = GetBits(blockData, field.BitIndex, field.BitLength) != 0;
            return field;
        }

        private static ulong GetBits(byte[] blockData, int bitIndex, int bitLength)
        {
            if (blockData == null || bitIndex + bitLength > blockData.Length * 8 || bitLength > 32)
            {
                throw new AnswerParserException(
                    $"Field at bit {bitIndex} with {bitLength} bits lies outside its block of {blockData?.Length ?? 0} bytes");
            }

            ulong number = 0;
            foreach (var b in blockData.Skip(Math.Max(0, blockData.Length - 8)))
            {
                number = (number << 8) | b;
            }

            return (number >> bitIndex) & ((1UL << bitLength) - 1);
        }
    }
}
