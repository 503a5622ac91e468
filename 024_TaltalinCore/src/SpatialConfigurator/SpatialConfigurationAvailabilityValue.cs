namespace Taltalin.Core.SpatialConfigurator
{
	/// <summary>
	/// None means unset; NotAvailable is an explicit report that the feature is absent.
	/// </summary>
	public enum SpatialConfigurationAvailabilityValue
	{
		None,
		NotAvailable,
		High,
		Premium
	}
}
