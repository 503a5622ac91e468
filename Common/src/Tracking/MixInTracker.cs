/*
 * Reports a mix-in status change as one event under "Type", with the program and environment
 * numbers as data pairs.
 */
using System.Collections.Generic;

namespace Common.Tracking
{
    public static class MixInTracker
    {
        public static void MixInStatusChanged(uint environment, uint programID, bool inCall, bool mixInActive)
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {
              { "ProgramIndex", programID.ToString() },
              { "EnvironmentID", environment.ToString() },
            };
            TrackHelper.Event(EventCategory.MixinStatusChanged, "Type", GetMixinTrackingText(inCall, mixInActive), pairs);
        }

        /// <summary>
        /// An inactive mix-in gives "No Mixin" whatever inCall is. An active one gives "Phone"
        /// during a call and "Media" otherwise; for example, inCall true with active false gives
        /// "No Mixin".
        /// </summary>
        private static string GetMixinTrackingText(bool inCall, bool mixInActive)
        {
            if (mixInActive == false)
            {
                return "No Mixin";
            }
            return inCall ? "Phone" : "Media";
        }
    }
}
