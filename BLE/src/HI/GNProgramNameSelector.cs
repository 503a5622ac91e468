using System.Threading.Tasks;

namespace BLE.HI
{

	/// <summary>
	/// Program name selector, use to select profram for GNProgramName to read and write
	/// 
	/// Set and Read combined
	/// 
	/// Length = 3 bytes
	/// </summary>
	public class GNProgramNameSelector : ProgramIndexSelectorProperty
	{
		public byte GetProgramNameSelector()
		{
			return GetProgramIndexSelector();
		}

		/// <summary>
		/// Selects which program GNProgramName reads and writes, so set it before accessing the
		/// name.
		/// </summary>
		public async Task SetProgramNameSelector(byte programIndex)
		{
			await SetProgramIndexSelector(programIndex);
		}
	}
}
