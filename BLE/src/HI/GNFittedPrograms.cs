using Common;

namespace BLE.HI
{
	/// <summary>
	/// Fitted Programs.
	/// 
	/// This characteristic define which programs have been fitted into the HI.
	/// Information send here will influence behaviour of available program.
	/// If changes to theses values will influence the available programs
	/// this will be available by GNAvailablePrograms and this parameter GNAvailableProgramsVersion.
	/// 
	/// In the first version this is coded as using a BitField.
	/// 
	/// The boot image always have all programs.
	/// 
	/// The value have to be read before writing.
	/// 
	///  Bits| 23-16          |  15-8          |  7-0
	///  Val |  reserved(0x0) |  reserved(0x0) |  line fitting number
	/// 
	///  Bits| 15-12    11   |  10    9    8  |  7    6    5    4    |  3    2    1    0
	///  Val | reserved | BT | AP  SA  SB  SC |  4   --   --   --    |  3    2    1    0
	///  
	/// Length = 2 bytes
	/// </summary>
	public class GNFittedPrograms : ProgramMaskProperty
	{
		/// <summary>
		/// The bit layout is the same as for GNAvailablePrograms; per the notes above, read before
		/// writing.
		/// </summary>
		public BitVector GetFittedPrograms()
		{
			return GetProgramMask();
		}
	}
}
