using System;
using System.Threading.Tasks;

namespace BLE.HI
{
	/// <summary>
	/// ZIP LED level.
	/// 
	/// Description      Setting
	/// LED OFF          0
	/// LED On permanent 1
	/// LED Blinking 0   2
	/// LED Blinking 1   3
	/// LED Blinking 2   4
	/// 
	/// Length = 9 bytes
	/// </summary>
	public class GNLed : PlatformProperty
	{
		public byte GetLed()
		{
			if (Data != null && Data.Length > 0)
				return Data[0];
			return 0;
		}

		public async Task SetLed(byte led)
		{
			// A single byte is written, though the notes above give the length as 9.
			await Write(new byte[] { led });
		}

		public override string ToString()
		{
			return GetLed().ToString();
		}
	}
}
