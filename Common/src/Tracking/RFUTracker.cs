/*
 * Reports received update packages and firmware update results, each as one event with its own
 * data pairs.
 */
using System.Collections.Generic;

namespace Common.Tracking
{
    public static class RFUTracker
    {
        public static void RFUPackageReceived(string receivedWhen, string type)
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {
              { "Type", type }
            };

            TrackHelper.Event(EventCategory.PackageReceived, "AppState", receivedWhen, pairs);
        }

        public static void FirmwareUpdateInstalled(string leaveFrom, string result, string failReason = "NoFail")
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {              
              { "LeaveFlow", leaveFrom },
              { "FailReason", failReason }
            };

            // The event is skipped only when leaveFrom is empty and failReason is "AllChecksOK".
            // With the default "NoFail" it is always sent, and a null leaveFrom also counts as
            // non-empty.
            if (leaveFrom != "" || failReason != "AllChecksOK")
            {
                TrackHelper.Event(EventCategory.FirmwareUpdateInstalled, "Result", result, pairs);
            }
        }
    }
}
