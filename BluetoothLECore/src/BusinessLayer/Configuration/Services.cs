/*
 * Collects the service UUIDs used for BLE communication; most are fixed constants, while
 * TaltalinHi is computed from HiInformation.FirmwareVersion on every read, returning the V6 UUID
 * for versions starting with "6." or "7." and the V5 UUID otherwise.
 */
using System;

namespace BluetoothLE.Core.BusinessLayer.Configuration
{
    /// <summary>
    /// contains all Service ID´s which are needed for BLE Communication with Hearing-Aid
    /// </summary> 
    public static class Services
    {
        public const string TaltalinBonding = "0A23AE62-C4C2-43D1-87B1-E8C83839A063";
        public const string Mfi = "7D74F4BD-C74A-4431-862C-CCE884371592";
        public const string MfiAuthentication = "8341F2B4-C013-4F04-8197-C4CDB42E26DC";
        public const string TaltalinTerminalIo = "8B82105D-0F0C-40BB-B422-3770FA72A864";
        public const string DeviceInformation = "0000180A-0000-1000-8000-00805F9B34FB";
        public const string BatteryService = "0000180F-0000-1000-8000-00805F9B34FB";
        public const string TaltalinProgrammingService = "C8F7A831-21B2-45B8-87F8-BD49A13EFF49";

        public static string TaltalinHi
        {
            get
            {
                // Because the version is checked on each read, changing FirmwareVersion at runtime
                // changes the result; e.g. "7.2" gives V6, while the default "5.0" and also "10.0"
                // give V5, and a null version throws NullReferenceException.
                if (HiInformation.FirmwareVersion.StartsWith("6.") || HiInformation.FirmwareVersion.StartsWith("7."))
                {
                    return HiInformation.TaltalinHiServiceV6;
                }
                else
                {
                    return HiInformation.TaltalinHiServiceV5;
                }
            }
        }
    }
}
