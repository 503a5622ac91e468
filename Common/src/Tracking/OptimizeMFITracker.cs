/*
 * Reports the OptimizeMFI setting as a "Result" event: "ON" for true and "OFF" for false.
 */
namespace Common.Tracking
{
    public static class OptimizeMFITracker
    {
        public static void OptimizeMFIChanged(bool result)
        {
            string action = result ? "ON" : "OFF";
            TrackHelper.Event(EventCategory.OptimizeMFI, "Result",action );
        }
    }
}
