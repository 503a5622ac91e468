/*
 * Turns a charging change into one tracking event under "Action": the side and the battery level
 * as decimal text become data pairs.
 */
using System.Collections.Generic;

namespace Common.Tracking
{
    public class ChargingTracker
    {
        public static void BatteryChargingChanged(string side, int level, bool action)
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {
              { "Ear", side },
              { "BatteryLevel(%)", level.ToString()}
            };

            TrackHelper.Event(EventCategory.ChargingStatusChanged, "Action", BoolToChargingStatus(action), pairs);
        }

        /// <summary>
        /// Maps true to "ChargingStarted" and false to "ChargingStopped".
        /// </summary>
        private static string BoolToChargingStatus(bool status)
        {
            if (!status)
            {
                return "ChargingStopped";
            }
            return "ChargingStarted";
        }
    }
}
