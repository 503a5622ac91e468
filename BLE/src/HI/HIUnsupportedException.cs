/*
 * Device-bound exception that CharacteristicsBasedPlatform throws when a requested UUID has no
 * usable characteristic.
 */
using System;

namespace BLE.HI
{
    public class HIUnsupportedException : BLEDeviceException
    {
        public HIUnsupportedException(IBLEDevice device) : base(device) { }

        public HIUnsupportedException(IBLEDevice device, string message) : base(device, message) { }

        public HIUnsupportedException(IBLEDevice device, string message, Exception innerException) : base(device, message, innerException) { }

    }
}
