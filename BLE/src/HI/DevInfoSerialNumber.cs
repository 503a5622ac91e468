namespace BLE.HI
{
	/// <summary>
	/// Serial Number String of the standard Device Information service.
	/// </summary>
	public class DevInfoSerialNumber : StringProperty
	{
		public string GetSerialNumber()
		{
			return GetString();
		}
	}
}
