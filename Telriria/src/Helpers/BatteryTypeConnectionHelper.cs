/*
 * Holds one shared, lazily created battery type choice in memory and writes it to storage on
 * request; reading goes straight to storage.
 */
using System;
using SdkManager;

namespace Telriria.Helpers
{
    public class BatteryTypeConnectionHelper
    {
        public static BatteryTypeConnectionHelper Instance
        {
            get { return lazy.Value; }
        }
        public BatteryType batteryType;
        private static readonly Lazy<BatteryTypeConnectionHelper> lazy = new Lazy<BatteryTypeConnectionHelper>(() => new BatteryTypeConnectionHelper());
        public void SavebatteryType()
        {
            // Unknown is never written, so a stored earlier choice stays in place.
            if (batteryType == BatteryType.Unknown) return;
            MyStorageManager.SaveBatteryType(batteryType);
        }

        public BatteryType? GetSelectedbatteryType()
        {
            return MyStorageManager.GetBatteryType();
        }
    }
}
