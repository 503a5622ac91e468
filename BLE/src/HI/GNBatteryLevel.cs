namespace BLE.HI
{
	/// <summary>
	/// New BLE Battery Level Service. This service is copied directly from BT 
	/// specifications, except for service/characteristic UUIDs. Now the service 
	/// allows notify only on the Battery Level state characteristic but cannot have 
	/// the user description, but because CBCharacteristic thinks differently this 
	/// characteristic also has a user description.
	/// 
	/// When the characteristics are first discovered, a read will be sent to retrieve 
	/// the Battery Level, whenever it is notifies, a read will be sent to retrieve the 
	/// latest value. 
	/// Notification will be sent by the HI once each 5% change.
	/// 
	/// Length = 1 byte
	/// </summary>
	public class GNBatteryLevel : PlatformProperty
	{
		/// <summary>
		/// Returns the first byte as it was received, and 0 when nothing has been read; no range
		/// check is applied.
		/// </summary>
		public byte GetBatteryLevel()
		{
			if (Data != null && Data.Length > 0)
				return Data[0];
			return 0;
		}

		public override string ToString()
		{
			return GetBatteryLevel().ToString();
		}
	}
}
