/*
 * Holds UUID strings of standard Bluetooth characteristics that carry device identity text: name,
 * maker, model, revisions and serial number.
 */
using System;

namespace BluetoothLE.Core.BusinessLayer.Configuration
{
    // See https://developer.bluetooth.org/gatt/services/Pages/ServicesHome.aspx for list of service definitions
    public static class DeviceInformationService
    {
        /// <summary>
        /// Each is a 16-bit assigned number placed in the Bluetooth base UUID, so only the last
        /// four digits of the first group differ. The strings are upper case, so comparing them
        /// with lower-case text needs a case-insensitive match.
        /// </summary>
        public const String DeviceNameString = "00002A00-0000-1000-8000-00805F9B34FB";
        public const String ManufacturerNameString = "00002A29-0000-1000-8000-00805F9B34FB";
        public const String ModelNumberString = "00002A24-0000-1000-8000-00805F9B34FB";
        public const String HardwareRevisionString = "00002A27-0000-1000-8000-00805F9B34FB";
        public const String FirmwareRevisionString = "00002A26-0000-1000-8000-00805F9B34FB";
        public const String SoftwareRevisionString = "00002A28-0000-1000-8000-00805F9B34FB";
        public const String SerialNumberString = "00002A25-0000-1000-8000-00805F9B34FB";
    }
}
