using System;
using System.Threading.Tasks;

namespace BLE.HI
{
	/// <summary>
	/// Alternative to the GNLEDLevel for old HWs.
	/// 
	/// Description      Setting
	/// No sound         0
	/// Sound            1
	/// No Real   sound  2
	/// No dummy sound   3
	/// 
	/// Length = 9 bytes
	/// </summary>
	public class GNMelody : PlatformProperty
	{
		public byte GetMelody()
		{
			if (Data != null && Data.Length > 0)
				return Data[0];
			return 0;
		}

		public async Task SetMelody(byte melody)
		{
			// Writes one byte; the values are listed above.
			await Write(new byte[] { melody });
		}

		public override string ToString()
		{
			return GetMelody().ToString();
		}
	}
}
