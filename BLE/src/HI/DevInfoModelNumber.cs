namespace BLE.HI
{
	/// <summary>
	/// Model Number String of the standard Device Information service.
	/// </summary>
	public class DevInfoModelNumber : StringProperty
	{
		public string GetModelNumber()
		{
			return GetString();
		}
	}
}
