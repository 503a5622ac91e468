/*
 * Holds the current pairing status. Every set raises PairingStatusChanged with the previous and
 * the new value, equal values included, so BlePairingManager's status writes reach registered
 * handlers in order. Registering removes the same action first, so each action is held once.
 * UnregisterAll removes every handler from a snapshot of the invocation list.
 */
using System;

namespace Taltalin.Core.Bluetooth.Pairing
{
    internal class PairingCallback : IPairingCallback
    {
        private PairingStatus _pairingStatus;

        public PairingStatus PairingStatus
        {
            get { return _pairingStatus; }
            set
            {
                var oldState = _pairingStatus;
                _pairingStatus = value;
                // Handlers run synchronously inside the setter, so a slow handler delays the
                // pairing code that set the status.
                PairingStatusChanged?.Invoke(new PairingStatusChangedArgs {OldStatus = oldState, NewStatus = value});
            }
        }

        private event Action<PairingStatusChangedArgs> PairingStatusChanged;

        public void RegisterPairingStatusChanged(Action<PairingStatusChangedArgs> action)
        {
            PairingStatusChanged -= action;
            PairingStatusChanged += action;
        }

        public void UnregisterPairingStatusChanged(Action<PairingStatusChangedArgs> action)
        {
            PairingStatusChanged -= action;
        }

        public void UnregisterAllPairingStatusChanged()
        {
            var invocations = PairingStatusChanged?.GetInvocationList();
            if (invocations == null)
            {
                return;
            }

            foreach (var @delegate in invocations)
            {
                PairingStatusChanged -= (Action<PairingStatusChangedArgs>) @delegate;
            }
        }
    }
}
