using System;

namespace BLE.HI
{
	/// <summary>
	/// This is a BLE GATT service for Serial, Model SW assembly number HW and FW revision 
	/// which is readable by the remote devices.
	/// 
	/// UUID: Device ID
	/// Length = 4 bytes
	/// </summary>
	public class GNDevInfoDeviceID : PlatformProperty
	{
		/// <summary>
		/// Only exactly 4 bytes are decoded, in the byte order of the platform.
		/// </summary>
		public uint GetDevInfoDeviceID()
		{
			if (Data != null && Data.Length == 4)
				return BitConverter.ToUInt32(Data, 0);
			return 0;
		}

		public override string ToString()
		{
			return GetDevInfoDeviceID().ToString();
		}
	}
}
