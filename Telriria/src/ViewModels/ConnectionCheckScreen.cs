/*
 * Connection check screens: Bluetooth, reconnecting, failed, control center or forbidden.
 */
namespace Telriria.ViewModels
{
	public enum ConnectionCheckScreen
    {
        Default,
        Bluetooth,
        Reconnecting,
        Failed,
        ControlCenter,
        Forbidden
    }
}
