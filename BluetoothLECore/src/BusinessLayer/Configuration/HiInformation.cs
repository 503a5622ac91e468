/*
 * Holds a mutable firmware version string and the two service UUIDs that Services.TaltalinHi
 * chooses between.
 */
using System;

namespace BluetoothLE.Core.BusinessLayer.Configuration
{
    public static class HiInformation
    {
        public static String FirmwareVersion = "5.0";
        public static String TaltalinHiServiceV5 = "8B821572-0F0C-40BB-B422-3770FA72A864";
        public static String TaltalinHiServiceV6 = "C8F7D5AD-21B2-45B8-87F8-BD49A13EFF49";
    }
}
