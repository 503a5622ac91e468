namespace BLE.HI
{
	/// <summary>
	/// Hardware Revision String of the standard Device Information service.
	/// </summary>
	public class DevInfoHWRevision : StringProperty
	{
	}
}
