/*
 * Turns four bytes of Data into a BitVector over 11 labelled programs. When the first two bytes
 * are zero, the whole 32-bit value is bit-reversed before the vector is built; otherwise Data is
 * used as it is. Data that is missing or not four bytes long gives an all-clear four-byte mask.
 */
using Common;

namespace BLE.HI
{
	public class ProgramMaskProperty : PlatformProperty
	{

        #region Online swapping

        private uint bitSwap1(uint x) {
            uint b1 = 0x55555555;
            return((x & b1) << 1) | ((x & ~b1) >> 1);
        }

        private uint bitSwap2(uint x) {
            uint b2 = 0x33333333;
            return ((x & b2) << 2) | ((x & ~b2) >> 2);
        }

        private uint bitSwap4(uint x) {
            uint b4 = 0x0F0F0F0F;
            return ((x & b4) << 4) | ((x & ~b4) >> 4);
        }

        /// <summary>
        /// Mirrors a byte by swapping neighbouring bits, then bit pairs, then nibbles; for example,
        /// 0x01 → 0x02 → 0x08 → 0x80.
        /// </summary>
        private byte swapBits(byte value) {
            return (byte) bitSwap4(bitSwap2(bitSwap1(value)));
        }

        #endregion



        #region Constant values

        readonly string[] LABELS_FOR_PROGRAMS = new string[] {
            "P1",
            "P2",
            "P3",
            "P4",
            "--",
            "AP",
            "SA",
            "SB",
            "SC",
            "IP",
            "BT"
        };

        private const int NB_OF_HI_PROGRAMS = 11;
        #endregion

        #region HIProperty Members
        public BitVector GetProgramMask() {
            if (Data != null && Data.Length == 4) {

                if (Data[0] == 0 && Data[1] == 0) {
                    byte[] tmp = new byte[4];

                    for (int i = 0; i < 4; i++) {
                        // Byte i moves to position 3 − i; combined with the per-byte mirror, this
                        // reverses all 32 bits.
                        tmp[4 - i - 1] = swapBits(Data[i]);
                    }

                    return new BitVector(tmp, NB_OF_HI_PROGRAMS, LABELS_FOR_PROGRAMS);
                }

                return new BitVector(Data, NB_OF_HI_PROGRAMS, LABELS_FOR_PROGRAMS);


            }

            return new BitVector(new byte[4], NB_OF_HI_PROGRAMS, LABELS_FOR_PROGRAMS);
        }

        public override string ToString() {
			return GetProgramMask().ToString();
		}
		#endregion	
	}
}
