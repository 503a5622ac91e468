using System;

namespace BLE.HI
{
	/// <summary>
	/// This is a BLE GATT service for Serial, Model SW assembly number HW and FW revision 
	/// which is readable by the remote devices.
	/// 
	/// UUID: 	Private Label ID 	
	/// Length = 2 bytes
	/// </summary>
	public class GNDevInfoPrivateLabelID : PlatformProperty
	{
		/// <summary>
		/// Any length other than exactly 2 bytes returns 0.
		/// </summary>
		public UInt16 GetDevInfoPrivateLabelID()
		{
			if (Data != null && Data.Length == 2)
				return BitConverter.ToUInt16(Data, 0);
			return 0;
		}

		public override string ToString()
		{
			return GetDevInfoPrivateLabelID().ToString();
		}
	}
}
