using System;
using System.Threading.Tasks;

namespace BLE.HI
{
	/// <summary>
	/// This characteristic can be used for debugging purposes.
	/// UUID: ba085424-aefc-4c90-9feb-d2443bac4c6b
	/// Length = 4 bytes
	/// </summary>
	public class GNDebugInfo : PlatformProperty
	{
		public uint GetDebugInfo()
		{
			if (Data != null && Data.Length == 4)
				return BitConverter.ToUInt32(Data, 0);
			return 0;
		}

		public override string ToString()
		{
			return "0x" + GetDebugInfo().ToString("X8");
		}

		public async Task SetDebugInfo(uint debugInfo)
		{
			await Write(BitConverter.GetBytes(debugInfo));
		}
	}
}
