/*
 * Settings holder pairing a backend environment name with Google API keys, kept as separate values
 * for Android and iOS.
 */
namespace Telriria.Models
{
	public class CrossRegionParameters
	{
		public string BackendEnvironment { get; set; }
		public PlatformDependentLogic<GoogleApis> GoogleApis { get; set; }
	}

	public class PlatformDependentLogic<T>
	{
		public T Android { get; set; }
		public T iOS { get; set; }
	}

	public class GoogleApis
	{
		public string RestApiKey { get; set; }
		public string MapsApiKey { get; set; }
		public string YoutubeApiKey { get; set; }
	}

}
