/*
 * Contract for subscribing and unsubscribing handlers of connection status changes, including
 * removing every handler at once.
 */
using System;

namespace Taltalin.Core.Bluetooth.Connection
{
    interface IConnectionCallback
    {
        void RegisterConnectionStatusChanged(Action<ConnectionStatusChangedArgs> action);
        void UnregisterConnectionStatusChanged(Action<ConnectionStatusChangedArgs> action);
        void UnregisterAllConnectionStatusChanged();
    }
}
