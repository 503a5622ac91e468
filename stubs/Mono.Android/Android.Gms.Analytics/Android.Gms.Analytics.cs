// Stand-in for Google Analytics (Xamarin.GooglePlayServices.Analytics): a tracker that accepts the
// app's calls and keeps the hits it was sent (nothing leaves the machine).
using System.Collections.Generic;

namespace Android.Gms.Analytics
{
    public class GoogleAnalytics : Java.Lang.Object
    {
        static readonly GoogleAnalytics instance = new GoogleAnalytics();

        GoogleAnalytics() { }

        public static GoogleAnalytics GetInstance(Android.Content.Context context) => instance;

        public Tracker NewTracker(string trackingId) => new Tracker(trackingId);
    }

    public class Tracker : Java.Lang.Object
    {
        internal Tracker(string trackingId) { TrackingId = trackingId; }

        public string TrackingId { get; }
        public string ScreenName { get; private set; }

        /// <summary>The hits sent, each with the screen it was sent for.</summary>
        public IList<IDictionary<string, string>> Sent { get; } = new List<IDictionary<string, string>>();

        public void EnableExceptionReporting(bool enable) { }
        public void EnableAutoActivityTracking(bool enabled) { }
        public void SetScreenName(string screenName) => ScreenName = screenName;

        public void Send(IDictionary<string, string> @params)
        {
            var hit = new Dictionary<string, string>(@params) { ["&cd"] = ScreenName };
            lock (Sent)
                Sent.Add(hit);
        }
    }
}
