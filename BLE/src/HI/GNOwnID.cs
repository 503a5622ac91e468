using System;

namespace BLE.HI
{
	/// <summary>
	/// This product's own ID, used for point-to-point communication to the network pair.
	/// 
	/// Values
	/// 0x01..0xFE  Single    Can be used to address a specific HI
	/// 0xFF        None      No other network-paired HI's, and this HI will not network-pair with other HIs
	/// 
	/// Length = 1 byte
	/// </summary>
	public class GNOwnID : NetworkIDProperty
	{
		public string GetOwnID()
		{
			return GetNetworkID();
		}

		public bool IsCochlear
		{
			get 
			{
				// Same 20-byte test as GNOtherID.
				return IsSet && Data.Length == 20;
			}
		}	
	}
}
