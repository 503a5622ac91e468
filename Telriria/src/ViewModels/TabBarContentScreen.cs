/*
 * Enumerates nine screen values; None is zero, so an unassigned field of this type reads as None.
 */
namespace Telriria.ViewModels
{
    public enum TabBarContentScreen
    {
        None,
        ConnectedBluetooth,
        ConnectedNotConnected,
        ConnectedConnecting,
        ConnectedControlCenter,
        Contacts,
        HaCharging,
        Forbidden,
        Unusable
    }
}
