/*
 * Supplies a do-nothing ITracker: every void member ignores its arguments, CreateAuthentication
 * returns null and TrackInDemoMode returns false. TrackHelper hands out the shared Tracker
 * instance whenever tracking is disabled or no ITracker is registered, so callers never need a
 * null check.
 */
using System.Collections.Generic;

namespace Common.Tracking
{
    public class NullTracker : ITracker
    {
        /// <summary>
        /// One shared instance is enough because the class holds no state.
        /// </summary>
        public static readonly ITracker Tracker = new NullTracker();
        public void Initialize() {}
        public void Page(string PageNameToTrack) {}
        public void Event(string category, string activityType, string attrib, Dictionary<string, string> eventData = null) {}
        public string CreateAuthentication(string firstName, string lastName, string email, string phoneNumber)
        {
            return null;
        }

        public void ForEveryEvent(string name, string value) {}
        public void PushToken(object token) {}
        public void Set(string name, string value) {}
        public bool TrackInDemoMode()
        {
            return false;
        }

        public void SetUserProfile(string val, string attrib) {}
        public void SetCustomDimension(string val, UserDimension dimension) {}
        public void SetOptedIn(bool analyticsAvailable) {}
    }
}
