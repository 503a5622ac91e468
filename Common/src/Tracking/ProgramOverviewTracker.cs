/*
 * Records a program overview access, passing only the category and "Accessed".
 */
namespace Common.Tracking
{
    public static class ProgramOverviewTracker
    {
        public static void Accessed()
        {
            TrackHelper.Event(EventCategory.ProgramOverViewAccessed, "Accessed");
        }
    }
}
