/*
 * Records an opened notification: the decision becomes the "Action" attribute, and the
 * notification type and source are sent as data pairs.
 */
using System.Collections.Generic;

namespace Common.Tracking
{
    public static class NotificationTracker
    {
        public static void NotificationOpened(string type, string source, string decision)
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>()
            {
              { "Type", type },
              { "Source", source },
            };

            TrackHelper.Event(EventCategory.NotificationOpened, "Action", decision, pairs);
        }
    }
}
