namespace BLE.HI
{
	/// <summary>
	/// Manufacturer Name String of the standard Device Information service.
	/// </summary>
	public class DevInfoManufacturerName : StringProperty
	{
	}
}
