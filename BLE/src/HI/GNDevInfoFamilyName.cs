/*
 * Exposes the family name as the string held by StringProperty.
 */
namespace BLE.HI
{
	public class GNDevInfoFamilyName : StringProperty
	{
		public string GetDevInfoFamilyName()
		{
			return GetString();
		}
	}
}
