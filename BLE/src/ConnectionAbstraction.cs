/*
 * Defines the write and read failure exceptions; both only pass the device, message and inner
 * exception on to BLEDeviceException, which stores the device.
 */
using System;

namespace BLE
{
    /// <summary>
    /// A separate type lets callers catch write failures apart from read failures while still
    /// catching both as BLEDeviceException.
    /// </summary>
    public class BLEDeviceWriteException : BLEDeviceException
    {
        public BLEDeviceWriteException(IBLEDevice device)
            : base(device)
        {
        }

        public BLEDeviceWriteException(IBLEDevice device, String message)
            : base(device, message)
        {
        }

        public BLEDeviceWriteException(IBLEDevice device, String message, Exception innerException)
            : base(device, message, innerException)
        {
        }
    }

    public class BLEDeviceReadException : BLEDeviceException
    {
        public BLEDeviceReadException(IBLEDevice device)
            : base(device)
        {
        }

        public BLEDeviceReadException(IBLEDevice device, String message)
            : base(device, message)
        {
        }

        public BLEDeviceReadException(IBLEDevice device, String message, Exception innerException)
            : base(device, message, innerException)
        {
        }
    }
}
