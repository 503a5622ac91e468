using Taltalin.Core.Devices;

namespace Taltalin.Core.Configuration
{
	/// <summary>
	/// Reported when a hearing aid's battery level changes, with the old and new level.
	/// </summary>
	public class BatteryStatusChangedArgs
	{
		/// <summary>
		/// Old battery status
		/// </summary>
		public BatteryStatus OldStatus { get; set; }

		/// <summary>
		/// New battery status
		/// </summary>
		public BatteryStatus NewStatus { get; set; }

		/// <summary>
		/// Responding hearing aid side
		/// </summary>
		public EarSide Side { get; set; }
	}
}
