/*
 * Converts battery types to lower-case text through three chained extension overloads. A
 * BatteryInfo passes its Type, a nullable type unwraps its value, and all of them end in one
 * switch. Null input, Unknown and any unlisted value all give null.
 */
using System;
using SdkManager;

namespace Telriria.Helpers
{
    public static class BatteryInfoHelper
    {
        public static string StringBatteryType(this BatteryInfo batteryInfo)
        {
            if (batteryInfo == null)
            {
                return null;
            }
            return batteryInfo.Type.StringBatteryType();
        }

        public static string StringBatteryType(this Nullable<BatteryType> batteryType)
        {
            if (batteryType == null)
            {
                return null;
            }
            return BatteryTypeToString(batteryType.Value);
        }

        public static string StringBatteryType(this BatteryType batteryType)
        {
            return BatteryTypeToString(batteryType);
        }

        private static string BatteryTypeToString(BatteryType batteryType)
        {
            switch (batteryType)
            {
                case BatteryType.NotRechargeable:
                    return "not-rechargeable";
                case BatteryType.Rechargeable:
                    return "rechargeable";
                // Unknown shares the default branch, so callers cannot tell it apart from missing
                // data.
                case BatteryType.Unknown:
                default:
                    return null;
            }
        }
    }
}
