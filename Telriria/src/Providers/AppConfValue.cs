/*
 * Pairs a configuration key with an optional default value, which is null when omitted.
 */
namespace Telriria.Providers
{

	public class AppConfValue
	{
		public string Key;
		public string DefaultValue;

		public AppConfValue(string key, string defaultValue = null)
		{
			Key = key;
			DefaultValue = defaultValue;
		}
	}
}
