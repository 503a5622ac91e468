/*
 * Exception that carries the BLE device that could not be found; it exposes that device read-only
 * through Device and uses the base exception's default message.
 */
using System;

namespace BLE.HI
{
    public class DeviceNotFoundException : Exception
    {
        private IBLEDevice device;

        public IBLEDevice Device
        {
            get
            {
                return device;
            }
        }

        public DeviceNotFoundException(IBLEDevice device)
            : base()
        {
            this.device = device;
        }
    }
}
