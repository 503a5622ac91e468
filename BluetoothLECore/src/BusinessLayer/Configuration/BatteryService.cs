using System;

namespace BluetoothLE.Core.BusinessLayer.Configuration
{
    // See https://developer.bluetooth.org/gatt/services/Pages/ServicesHome.aspx for list of service definitions
    public static class BatteryService
    {
        /// <summary>
        /// Standard Bluetooth SIG Battery Level characteristic in the 128-bit base UUID form.
        /// </summary>
        public const String BatteryLevel = "00002A19-0000-1000-8000-00805F9B34FB";
    }
}
