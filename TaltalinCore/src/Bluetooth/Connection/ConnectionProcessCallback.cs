/*
 * Holds the current connection-process status and tells registered handlers about each change.
 * Every set of ConnectionProcessStatus raises the event with the previous and the new value, even
 * when the two are equal. Registration follows the same remove-then-add pattern, so each action is
 * held once. Unregistering all handlers walks a snapshot of the invocation list.
 */
using System;

namespace Taltalin.Core.Bluetooth.Connection
{
    internal class ConnectionProcessCallback : IConnectionProcessCallback
    {
        private ConnectionProcessStatus _connectionProcessStatus;

        public ConnectionProcessStatus ConnectionProcessStatus
        {
            get { return _connectionProcessStatus; }
            set
            {
                // The old value is read before the field is overwritten, so handlers see, for
                // example, Disconnecting as the old status and Disconnected as the new one.
                var oldState = _connectionProcessStatus;
                _connectionProcessStatus = value;
                ConnectionProcessStatusChanged?.Invoke(new ConnectionProcessStatusChangedArgs
                {
                    OldProcessStatus = oldState,
                    NewProcessStatus = value
                });
            }
        }

        private event Action<ConnectionProcessStatusChangedArgs> ConnectionProcessStatusChanged;

        public void RegisterConnectionProcessStatusChanged(Action<ConnectionProcessStatusChangedArgs> action)
        {
            ConnectionProcessStatusChanged -= action;
            ConnectionProcessStatusChanged += action;
        }

        public void UnregisterConnectionProcessStatusChanged(Action<ConnectionProcessStatusChangedArgs> action)
        {
            ConnectionProcessStatusChanged -= action;
        }

        public void UnregisterAllConnectionProcessStatusChanged()
        {
            var invocations = ConnectionProcessStatusChanged?.GetInvocationList();
            if (invocations == null)
            {
                return;
            }

            foreach (var @delegate in invocations)
            {
                ConnectionProcessStatusChanged -= (Action<ConnectionProcessStatusChangedArgs>) @delegate;
            }
        }
    }
}
