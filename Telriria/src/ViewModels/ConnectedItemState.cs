/*
 * Connection states for an item, from contacts and connecting to charging, forbidden and unusable.
 */
namespace Telriria.ViewModels
{
    public enum ConnectedItemState
    {
        Default,
        Contacts,
        NotConnected,
        Connecting,
        Connected,
        HaCharging,
        Forbidden,
        Unusable
    }
}
