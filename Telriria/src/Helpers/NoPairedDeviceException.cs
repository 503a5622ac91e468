/*
 * Exception type that carries only a message and no extra state.
 */
using System;

namespace Telriria.Helpers
{
    public class NoPairedDeviceException : Exception
    {
        public NoPairedDeviceException(string message) : base(message)
        {

        }
    }
}
