/*
 * Checks that TrackHelper's user-tracking switch decides whether demo-mode events reach the
 * tracker registered through Singleton.
 */
using System.Collections.Generic;
using Common;
using Common.Tracking;
using Xunit;

namespace Tests.Common
{
    public class TrackHelperTests
    {
        /// <summary>
        /// NullTracker's Event is hidden with new. Because ITracker is listed again on this class,
        /// the interface maps Event to this recording method, so calls made through ITracker are
        /// recorded.
        /// </summary>
        private class RecordingTracker : NullTracker, ITracker, IManager
        {
            public readonly List<string> Events = new List<string>();
            public new void Event(string category, string activityType, string attrib, Dictionary<string, string> eventData = null)
            {
                Events.Add(category + "/" + activityType + "/" + attrib);
            }
            public void OnManagerSystemShutdown() { }
            public void OnManagerSystemReady() { }
        }

        [Fact]
        public void TrackerEventsReachTheRegisteredTrackerOnlyWhenTrackingIsEnabled()
        {
            var tracker = new RecordingTracker();
            Singleton.Set<ITracker>(new LazySingletonFactory(() => tracker));

            // Only the exit, sent while tracking is on, is recorded; the entry, sent while
            // tracking was off, never reaches the tracker.
            TrackHelper.IsUserTrackingEnabled = false;
            DemoModeTracker.Status(true);
            TrackHelper.IsUserTrackingEnabled = true;
            DemoModeTracker.Status(false);

            Assert.Equal(new[] { EventCategory.DemoMode + "/Action/Exit" }, tracker.Events);
        }
    }
}
