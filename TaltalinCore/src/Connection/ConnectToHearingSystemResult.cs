/*
 * Outcome of a connect attempt; the facade sets the system even when the attempt fails.
 */
using Taltalin.Core.Devices;

namespace Taltalin.Core.Connection
{
    public class ConnectToHearingSystemResult
    {
        public ConnectionState State { get; set; }

        public HearingSystem HearingSystemConnectedTo { get; set; } 
    }
}
