/*
 * Holds Bluetooth LE characteristic UUID strings for the hearing aid service and picks between
 * firmware-specific variants. ActiveProgramInfo and AdvancedControlCommand read
 * HiInformation.FirmwareVersion on every access, so the UUID they return follows whatever version
 * is set at that moment. AdvancedControlCommand passes the version to IsHigherFirwareVersion,
 * which parses the major and minor numbers and tests them against a minimum minor for major 6.
 */
using System;

namespace BluetoothLE.Core.BusinessLayer.Configuration
{
    public static class TaltalinHiService
    {
        public const string Ear = "8B8246C8-0F0C-40BB-B422-3770FA72A864";
        public const string HiId = "8B82F55D-0F0C-40BB-B422-3770FA72A864";
        public const string PartnerHiId = "8B820369-0F0C-40BB-B422-3770FA72A864";
        public const string ConfigurationCheck = "8B823656-0F0C-40BB-B422-3770FA72A864";
        public const string BasicControlCommand = "8B8276E8-0F0C-40BB-B422-3770FA72A864";
        public const string ObleVolume = "8B820C6D-0F0C-40BB-B422-3770FA72A864";

        public static string ActiveProgramInfo
        {
            get
            {
                // Same firmware rule as Services.TaltalinHi: "6." or "7." choose V6.
                if (HiInformation.FirmwareVersion.StartsWith("6.") || HiInformation.FirmwareVersion.StartsWith("7."))
                {
                    return ActiveProgramInfoV6;
                }
                else
                {
                    return ActiveProgramInfoV5;
                }
            }
        }

        public static string AdvancedControlCommand
        {
            get
            {
                // With minor 1, firmware 6.1 and up and all 7.x use the v61 characteristic; 6.0
                // and the rest use v60.
                if (IsHigherFirwareVersion(HiInformation.FirmwareVersion, 1))
                {
                    return AdvancedControlCommandv61;
                }
                else
                {
                    return AdvancedControlCommandv60;
                }
            }
        }

        public const string ActiveProgramInfoV6 = "C8F7FAC0-21B2-45B8-87F8-BD49A13EFF49";
        public const string ActiveProgramInfoV5 = "8B8225E0-0F0C-40BB-B422-3770FA72A864";
        public const string AdvancedControlCommandv60 = "C8F76C2C-21B2-45B8-87F8-BD49A13EFF49";
        public const string AdvancedControlCommandv61 = "C8F74FFB-21B2-45B8-87F8-BD49A13EFF49";
        public const string AudioIndicator = "C8F7EA2F-21B2-45B8-87F8-BD49A13EFF49";
        public const string ConfigurationFile = "C8F76C20-21B2-45B8-87F8-BD49A13EFF49";
        public const string Fb4HData = "C8F73C59-21B2-45B8-87F8-BD49A13EFF49";


        /// <summary>
        /// Returns true for major 7 with any minor, and for major 6 with a minor at or above
        /// supportedLowerMinorVersion; every other major returns false.
        /// </summary>
        public static bool IsHigherFirwareVersion(string firmwareVersion, int supportedLowerMinorVersion)
        {
            int indexOfDot = firmwareVersion.IndexOf(".", StringComparison.Ordinal);
            // Reads the digit before the first dot and the digits after it up to the next dot or
            // the end. Example: "6.1" and "1-2-6.1.3.4" both give major 6 and minor 1. A
            // single-digit major is assumed.
            int endOfMinor = firmwareVersion.IndexOf(".", indexOfDot+1, StringComparison.Ordinal);
            // With no second dot the minor runs to the end of the string, so "6.12" gives minor
            // 12.
            if (endOfMinor < 0)
            {
                endOfMinor = firmwareVersion.Length;
            }
            // A string with no dot, or with a dot at index 0, makes Substring throw; a non-digit
            // before the dot, or nothing after it as in "6.", makes Convert.ToInt32 throw
            // FormatException.
            int major = Convert.ToInt32(firmwareVersion.Substring(indexOfDot-1, 1));
            int minor = Convert.ToInt32(firmwareVersion.Substring(indexOfDot+1, endOfMinor-indexOfDot-1));

            // Example with supportedLowerMinorVersion 1: "6.0" is false, "6.3" is true, "7.0" is
            // true, and "5.9" and "8.0" are false.
            if ((major == 6 && minor >= supportedLowerMinorVersion) || (major == 7 && minor >= 0))
            {
                return true;
            }
            return false;
        }
    }
}
