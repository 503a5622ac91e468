/*
 * Reports fitting request outcomes, received packages and fine-tuning installs. Each method builds
 * its own data pairs and sends one event, with the result or app state as the attribute.
 */
using System.Collections.Generic;

namespace Common.Tracking
{
    public static class RSRTracker
    {
        public static void FittingRequestFinished(string result, string leaveFrom, string summary = "N/A")
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {
              { "Summary", summary },
              { "LeaveFlow", leaveFrom },
            };

            TrackHelper.Event(EventCategory.FittingRequestFinished, "Result", result, pairs);
        }

        /// <summary>
        /// RFTPackageReceived and RSRPackageReceived send the same category, key and shape, so the
        /// type argument is the only field that tells the packages apart.
        /// </summary>
        public static void RFTPackageReceived(string receivedWhen, string type)
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {
              { "Type", type }
            };

            TrackHelper.Event(EventCategory.PackageReceived, "AppState", receivedWhen, pairs);
        }

        public static void RSRPackageReceived(string receivedWhen, string type)
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {
              { "Type", type }
            };

            TrackHelper.Event(EventCategory.PackageReceived, "AppState", receivedWhen, pairs);
        }

        /// <summary>
        /// failReason is sent under the key "ChecklistFail" and defaults to "N/A", not the "NoFail"
        /// used by the firmware update tracker.
        /// </summary>
        public static void FineTuningInstalled(string type, string leaveFrom, string result, string failReason = "N/A")
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {
              { "Type", type },
              { "LeaveFlow", leaveFrom },
              { "ChecklistFail", failReason }
            };

            TrackHelper.Event(EventCategory.FineTuningInstalled, "Result", result, pairs);
        }
    }
}
