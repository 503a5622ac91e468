/*
 * General exception offering the three usual constructors: none, message, or message with inner
 * exception.
 */
using System;

namespace BLE.HI
{
    public class PlatformAlreadyInitializedException : Exception
    {
        public PlatformAlreadyInitializedException() { }

        public PlatformAlreadyInitializedException(string message) : base(message) { }

        public PlatformAlreadyInitializedException(string message, Exception innerException) : base(message, innerException) { }
    }
}
