/*
 * Reports a find-my-hearing-aids decision string as a tracking event under "Decision".
 */
namespace Common.Tracking
{
    public static class FinderTracker
    {
        public static void FindMyHearingAidsDecision(string decision)
        {
            TrackHelper.Event(EventCategory.FindMyHearingAids, "Decision", decision);
        }
    }
}
