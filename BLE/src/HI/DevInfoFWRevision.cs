namespace BLE.HI
{
	/// <summary>
	/// Firmware Revision String of the standard Device Information service.
	/// </summary>
	public class DevInfoFWRevision : StringProperty
	{
		public string GetFirmwareRevision()
		{
			return GetString();
		}
	}
}
