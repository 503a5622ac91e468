using System;

namespace BLE.HI
{
	/// <summary>
	/// HI monitor the used of this characteristic to notify the remote device.
	/// So Remote device can update the complete HI configuration.
	/// The value will change at the following events:
	/// - Available program has been changed
	/// - Fitting state has been changed
	/// Remote device should write this value after availability changed or complete.
	/// 
	/// Characteristic may be READ, WRITE and NOTIFY.
	/// UUID: df21fe2c-2515-4fdb-8886-f12c4d67927c
	/// 
	/// Length = 4 bytes
	/// </summary>
	public class GNAvailableProgramsVersion : PlatformProperty
	{
		/// <summary>
		/// Any length other than exactly 4 bytes returns 0, so a short read cannot be told apart
		/// from version 0.
		/// </summary>
		public uint GetAvailableProgramsVersion()
		{
			if (Data != null && Data.Length == 4)
				return BitConverter.ToUInt32(Data, 0);
			return 0;
		}

		public override string ToString()
		{
			return "0x" + GetAvailableProgramsVersion().ToString("X8");
		}
	}
}
