/*
 * Contract exposing a settable pairing status and letting handlers subscribe to, unsubscribe from,
 * or all be cleared from its changes.
 */
using System;

namespace Taltalin.Core.Bluetooth.Pairing
{
    interface IPairingCallback
    {
        PairingStatus PairingStatus { get; set; }
        void RegisterPairingStatusChanged(Action<PairingStatusChangedArgs> action);
        void UnregisterPairingStatusChanged(Action<PairingStatusChangedArgs> action);
        void UnregisterAllPairingStatusChanged();
    }


}
