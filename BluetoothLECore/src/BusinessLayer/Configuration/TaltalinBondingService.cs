/*
 * Vendor-specific UUID strings for a bonding service: a command for accessing bonded-device info,
 * the info itself, the pairing state and a device-type input.
 */
using System;

namespace BluetoothLE.Core.BusinessLayer.Configuration
{
    public static class TaltalinBondingService
    {
        public const String BondedDeviceInfoAccessCommand = "6EFAB52E-3002-4764-9430-016CEF4DFC87";
        public const String BondedDeviceInfo = "34DFC7CB-5252-430B-BA6D-DF2FE87914E7";
        public const String PairingState = "EBEE6F69-70B6-4BB9-B13B-9BA84953C233";
        public const String DeviceTypeInput = "62DCC92F-59C2-4228-9A11-C85F18773530";
    }
}
