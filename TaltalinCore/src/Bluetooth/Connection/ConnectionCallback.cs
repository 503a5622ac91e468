/*
 * Keeps a list of handlers for connection-status changes and calls them when
 * NotifyConnectionStatusChanged is given new arguments. Registering first removes the same action,
 * so an action that is registered twice is still held only once. UnregisterAll takes a snapshot of
 * the invocation list and removes each handler in it.
 */
using System;

namespace Taltalin.Core.Bluetooth.Connection
{
    internal class ConnectionCallback : IConnectionCallback, IConnectionCallbackRegistry
    {
        private event Action<ConnectionStatusChangedArgs> ConnectionStatusChanged;
        
        public void RegisterConnectionStatusChanged(Action<ConnectionStatusChangedArgs> action)
        {
            ConnectionStatusChanged -= action;
            ConnectionStatusChanged += action;
        }

        public void UnregisterConnectionStatusChanged(Action<ConnectionStatusChangedArgs> action)
        {
            ConnectionStatusChanged -= action;
        }
        
        public void UnregisterAllConnectionStatusChanged()
        {
            var invocations = ConnectionStatusChanged?.GetInvocationList();
            if (invocations == null)
            {
                return;
            }

            foreach (var @delegate in invocations)
            {
                ConnectionStatusChanged -= (Action<ConnectionStatusChangedArgs>)@delegate;
            }
        }

        public void NotifyConnectionStatusChanged(ConnectionStatusChangedArgs args)
        {
            // Handlers run synchronously on the caller's thread, in registration order. When no
            // handler is registered, nothing happens.
            ConnectionStatusChanged?.Invoke(args);
        }
    }
}
