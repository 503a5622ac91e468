/*
 * Public contract for finding hearing systems within a scan timeout, connecting to and
 * disconnecting from one, reading the current connection state, and subscribing or unsubscribing
 * handlers of its changes.
 */
using System;
using System.Threading.Tasks;
using Taltalin.Core.Devices;

namespace Taltalin.Core.Connection
{
    public interface ITelririaConnectionFacade
    {
        Task<AvailableHearingSystemsResult> GetAllAvailableHearingSystemsAsync(GetAvailableHearingSystemsArgs args);
        Task<ConnectToHearingSystemResult> ConnectAsync(HearingSystem hearingSystem);
        void Disconnect(HearingSystem hearingSystem);
        ConnectionState GetCurrentConnectionState();
        void RegisterForConnectionStatusChanged(Action<ConnectionStateChangedArgs> action);
        void UnregisterFromConnectionStatusChanged(Action<ConnectionStateChangedArgs> action);
    }
}
