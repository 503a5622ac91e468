/*
 * Holds a single program-index byte, read as 0 when Data is empty, and writes it back as a
 * one-byte array.
 */
using System.Threading.Tasks;

namespace BLE.HI
{
	public class ProgramIndexSelectorProperty : PlatformProperty
	{
		public byte GetProgramIndexSelector ()
		{
			if (Data != null && Data.Length > 0)
				return Data [0];

			return 0;
		}

		public override string ToString ()
		{
			var programNames = new string[] {
				"P1",
				"P2",
				"P3",
				"P4",
				"N/A",
				"AutoPhone",
				"SASA",
				"SASB",
				"SASC",
				"iPhone",
				"BTB"
			};

			var name = "Unknown";
			var programIndex = GetProgramIndexSelector();

			// Indices past the 11 names fall back to "Unknown"; for example, 5 gives "5 -
			// AutoPhone" and 20 gives "20 - Unknown".
			if (programIndex < programNames.Length)
				name = programNames [programIndex];

			return programIndex + " - " + name;
		}

        public async Task SetProgramIndexSelector(byte programIndex) {
            await Write(new byte[] { programIndex });
        }
	}
}
