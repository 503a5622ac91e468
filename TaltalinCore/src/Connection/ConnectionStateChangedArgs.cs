/*
 * Payload of a connection state change: the new state and the hearing system concerned.
 */
using Taltalin.Core.Devices;

namespace Taltalin.Core.Connection
{
    public class ConnectionStateChangedArgs
    {
        public HearingSystem HearingSystem { get; set; }
        public ConnectionState State { get; set; }
    }
}
