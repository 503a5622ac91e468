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
		// Complete comes first so that the value's name is the one the SDK layer maps by name.
		Complete,
		Premium = Complete,
		Available = High,
		Configured = Complete
	}
}
