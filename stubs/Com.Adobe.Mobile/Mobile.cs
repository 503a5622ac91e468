// Stand-in for the Adobe Mobile SDK binding (Com.Adobe.Mobile): configuration, lifecycle, the
// visitor's id and analytics calls are accepted; nothing is sent.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;

namespace Com.Adobe.Mobile
{
    public static class Config
    {
        public static Java.Lang.Boolean DebugLogging { get; set; } = new Java.Lang.Boolean(false);

        public static void SetContext(Context context) { }

        public static void OverrideConfigStream(Stream configStream) { }

        public static void CollectLifecycleData(Activity activity) { }

        public static void PauseCollectingLifecycleData() { }
    }

    public static class Visitor
    {
        static readonly Lazy<string> id = new Lazy<string>(() => Guid.NewGuid().ToString("N"));

        /// <summary>The visitor's id, one for the run.</summary>
        public static string MarketingCloudId => id.Value;
    }

    public static class Analytics
    {
        public static void TrackState(string state, IDictionary<string, Java.Lang.Object> contextData) { }

        public static void TrackAction(string action, IDictionary<string, Java.Lang.Object> contextData) { }
    }
}
