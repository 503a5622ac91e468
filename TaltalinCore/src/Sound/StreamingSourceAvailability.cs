/*
 * NotAvailable aliases Unavailable, sharing its value; None is the default.
 */
namespace Taltalin.Core.Sound
{
	public enum StreamingSourceAvailability
	{
		None,
		Unavailable,
		Available,
		NotAvailable = Unavailable
	}
}
