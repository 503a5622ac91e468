/*
 * Reports entering (true) or leaving (false) demo mode as an "Action" event with attribute "Enter"
 * or "Exit" and no data pairs.
 */
namespace Common.Tracking
{
    public static class DemoModeTracker
    {
        public static void Status(bool status)
        {
            if(status)
            {
                TrackHelper.Event(EventCategory.DemoMode, "Action", "Enter");
            }
            else
            {
                 TrackHelper.Event(EventCategory.DemoMode, "Action", "Exit");
            }
        }
    }
}
