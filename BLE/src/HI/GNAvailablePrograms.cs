using Common;

namespace BLE.HI
{
	/// <summary>
	/// Available Programs characteristic.
	/// Bit mask to access a program, meaning the program is accessible by the remote HI only when the bit is set. 
	/// Each bit is mapped to a program.
	/// 
	/// Length = 2 bytes
	/// 
	///  Bits| 23-16          |  15-8          |  7-0
	///  Val |  reserved(0x0) |  reserved(0x0) |  line fitting number
	/// 
	///  Bits| 15-12    11   |  10    9    8  |  7    6    5    4    |  3    2    1    0
	///  Val | reserved | BT | AP  SA  SB  SC |  4   --   --   --    |  3    2    1    0
	/// </summary>
	public class GNAvailablePrograms : ProgramMaskProperty
	{
		/// <summary>
		/// The bit positions follow the table above, so bit 11 is BT and bits 10 to 8 are AP, SA,
		/// SB and SC.
		/// </summary>
		public BitVector GetAvailablePrograms()
		{
			return GetProgramMask();
		}
	}
}
