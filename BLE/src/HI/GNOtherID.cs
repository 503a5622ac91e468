using System;

namespace BLE.HI
{
	/// <summary>
	/// The other partner ID.
	/// ID of another hearing instrument this hearing instrument is network-paired to.
	/// 
	/// Values
	/// 0x00        All          HI's in the networkpair
	/// 0x01..0xfe  Single       Can be used to address a specific HI
	/// 0xFF        None         No other network paired HI's
	/// 
	/// Length = 1 byte
	/// </summary>
	public class GNOtherID : NetworkIDProperty
	{
		public string GetOtherID()
		{
			return GetNetworkID();
		}

		public bool IsCochlear
		{
			get
			{
				// A 20-byte ID, rather than the documented 1 byte, is what marks it as Cochlear.
				return IsSet && Data.Length == 20;
			}
		}
	}
}
