using System;

namespace BLE.HI
{
	/// <summary>
	/// This characteristic is used to provide information about uniqueness level of the HA configuration.
	/// 
	/// Programs are predefined using a fitting partner, but the HI can be adjusted to environment: Program Environment IDs
	/// </summary>
	public class GNProgramEnvironmentID : PlatformProperty
	{
		private const int NbOfHIPresets = 7;
		private const int NbOfHIManualPresets = 4;
		private readonly static string[] LABELS_FOR_PRESETS = new string[] { "P1", "P2", "P3", "P4", "AP", "SAS", "BTB" };

		public uint[] GetProgramEnvironmentIDs()
		{
			// The data must be exactly 28 bytes, 7 uints; anything else gives null, and each ID
			// then reads as 0.
			if (Data != null && Data.Length == sizeof(uint) * NbOfHIPresets)
			{
				var result = new uint[NbOfHIPresets];
				// BlockCopy copies raw bytes, so each ID is decoded in the byte order of the
				// platform.
				Buffer.BlockCopy(Data, 0, result, 0, sizeof(uint) * NbOfHIPresets);
				return result;
			}
			return null;
		}

		public uint GetProgramEnvironmentID(byte presetIndex)
		{
			var ids = GetProgramEnvironmentIDs();
			if(ids != null && presetIndex < NbOfHIPresets)
				return ids[presetIndex];
			return 0;
		}
			
		private string FormatProgramEnvironmentID(byte presetIndex)
		{
			var id = GetProgramEnvironmentID(presetIndex);
			// Prints each ID in both hex and decimal, for example 0x0000002A - 42.
			return String.Format("{0,-3}: {1} - {2,7}", 
								LABELS_FOR_PRESETS[presetIndex],
								"0x" + id.ToString("X8"), 
			                    id);
		}

		public override string ToString()
		{
			var sb = new System.Text.StringBuilder();
			for (byte i = 0; i < NbOfHIPresets; i++)
			{
				sb.Append(FormatProgramEnvironmentID(i));
				if (i < NbOfHIPresets - 1)
					sb.Append("\n");
			}
			return sb.ToString();
		}
	}
}
