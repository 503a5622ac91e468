/*
 * Splits the raw value into one StandardFeaturesBLE block per program, and packs such blocks back
 * into one value for writing. The layout is picked from the value's length: 32 bytes means four
 * P5P6 blocks and 81 bytes means nine D1 blocks. Any other length, or no value at all, yields four
 * default 8-feature blocks. IsP5P6, IsD1, ToString and SetAllStdFeatures all rebuild the blocks
 * from the current Data through GetAllStdFeatures, so they reflect whatever value was last read.
 */
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace BLE.HI
{
	/// <summary>
	/// All the standard features (all programs).
	/// 
	/// Readonly
	/// </summary>
	public class GNAllStdFeatures : PlatformProperty
	{
		/// <summary>
		/// Labels are positional, one per block index, with "--" in the fifth slot; the nine
		/// entries cover the largest layout.
		/// </summary>
		private readonly string[] LABELS_FOR_PROGRAMS = new string[] { "P1", "P2", "P3", "P4", "--", "AP", "SA", "SB", "SC" };
		public const int NbOfProgramsWithStdFeaturesP5P6 = 4;
		public const int NbOfProgramsWithStdFeaturesD1 = 9;

		public StandardFeaturesBLE[] GetAllStdFeatures()
		{
			var nbOfListenningPrograms = 0;
			var offset = 0;
			if (Data != null)
			{
				if (Data.Length == 32)
				{
					nbOfListenningPrograms = NbOfProgramsWithStdFeaturesP5P6;
					offset = StandardFeaturesBLE.NbOfStandardFeaturesP5P6;
				}
				else if (Data.Length == 81)
				{
					nbOfListenningPrograms = NbOfProgramsWithStdFeaturesD1;
					offset = StandardFeaturesBLE.NbOfStandardFeaturesD1;
				}
			}
			// Reached when Data is null or its length is neither 32 nor 81.
			if (nbOfListenningPrograms == 0)
			{
				return new[] {
					StandardFeaturesBLE.Default(8),
					StandardFeaturesBLE.Default(8),
					StandardFeaturesBLE.Default(8),
					StandardFeaturesBLE.Default(8)};
			}
			var allStdFeatures = new StandardFeaturesBLE[nbOfListenningPrograms];
			for (byte i = 0; i < nbOfListenningPrograms; i++)
			{
				// Block i covers bytes i*offset up to (i+1)*offset, so block 2 starts at 2*offset
				// and takes offset bytes.
				allStdFeatures[i] = new StandardFeaturesBLE(Data.Skip(i * offset).Take(offset).ToArray());
			}
			return allStdFeatures;
		}

		public bool IsP5P6
		{
			get
			{
				StandardFeaturesBLE[] allStdFeatures = GetAllStdFeatures();
				return allStdFeatures[0].IsP5P6;
			}
		}

		public bool IsD1
		{
			get
			{
				StandardFeaturesBLE[] allStdFeatures = GetAllStdFeatures();
				return allStdFeatures[0].IsD1;
			}
		}

		public override string ToString()
		{
			StandardFeaturesBLE[] allStdFeatures = GetAllStdFeatures();
			var sb = new StringBuilder();
			sb.Append("    F1 F2 F3 F4 F5 F6 F7 F8" + (IsD1 ? " F9" : "") + "\n");
			for (byte i = 0; i < allStdFeatures.Length; i++)
			{
				// Only placeholder {1}, the block text, is used; the i + 1 argument is not
				// consumed.
				sb.AppendFormat(LABELS_FOR_PROGRAMS[i] + ": {1}", i + 1, allStdFeatures[i].ToString());
				if (i < allStdFeatures.Length - 1)
					sb.Append("\n");
			}
			return sb.ToString();
		}

		public async Task SetAllStdFeatures(StandardFeaturesBLE[] allStdFeatures)
		{
			// A null array, or one whose count is neither 4 nor 9, is ignored without writing.
			if (allStdFeatures == null || (allStdFeatures.Length != NbOfProgramsWithStdFeaturesP5P6 && allStdFeatures.Length != NbOfProgramsWithStdFeaturesD1))
				return;
			for (var i = 0; i < allStdFeatures.Length; i++)
			{
				if (allStdFeatures[i].StandardFeaturesArray == null)
					return;
			}

			// The layout comes from the last read value, not from the argument, so a 9-entry array
			// against a P5P6 value has only its first four blocks written.
			int nbOfListenningPrograms = IsP5P6 ? NbOfProgramsWithStdFeaturesP5P6 : NbOfProgramsWithStdFeaturesD1;
			int sizeOfStdFeature = IsP5P6 ? StandardFeaturesBLE.NbOfStandardFeaturesP5P6 : StandardFeaturesBLE.NbOfStandardFeaturesD1;

			var allStdFeaturesList = new byte[nbOfListenningPrograms * sizeOfStdFeature];
			for (byte i = 0; i < nbOfListenningPrograms; i++)
			{
				System.Buffer.BlockCopy(allStdFeatures[i].StandardFeaturesArray, 0, allStdFeaturesList, i * sizeOfStdFeature, sizeOfStdFeature);
			}
			await Write(allStdFeaturesList);
		}
	}
}
