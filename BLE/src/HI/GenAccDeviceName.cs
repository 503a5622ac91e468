/*
 * Returns the property's stored string as the device name.
 */
namespace BLE.HI
{
	public class GenAccDeviceName : StringProperty
	{
		public string GetDeviceName()
		{
			return GetString();
		}
	}
}
