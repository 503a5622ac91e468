/*
 * Contract exposing the current connection process status as a settable property, plus
 * registering, unregistering and clearing all handlers for changes of that status.
 */
using System;

namespace Taltalin.Core.Bluetooth.Connection
{
    interface IConnectionProcessCallback
    {
        ConnectionProcessStatus ConnectionProcessStatus { get; set; }
        void RegisterConnectionProcessStatusChanged(Action<ConnectionProcessStatusChangedArgs> action);
        void UnregisterConnectionProcessStatusChanged(Action<ConnectionProcessStatusChangedArgs> action);
        void UnregisterAllConnectionProcessStatusChanged();
    }
}
