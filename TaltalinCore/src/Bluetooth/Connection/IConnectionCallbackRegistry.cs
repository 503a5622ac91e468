/*
 * Contract whose single method passes connection status change arguments on for notification.
 */
namespace Taltalin.Core.Bluetooth.Connection
{
    interface IConnectionCallbackRegistry
    {
        void NotifyConnectionStatusChanged(ConnectionStatusChangedArgs args);
    }
}
