/*
 * The application class registers itself as a process lifecycle observer at startup, so
 * process-wide start and stop are forwarded to App.Instance.Started and GoingBackground. On create
 * it also logs the screen density, and it builds one Google Analytics tracker lazily on first
 * request.
 */
using System;
using Android.App;
using Android.Arch.Lifecycle;
using Android.Runtime;
using Telriria.Providers;
using Com.Adobe.Mobile;
using Java.Interop;
using Crashlytics;
using Android.Content;
using Telriria.Helpers;
using Android.Gms.Analytics;

namespace Telriria.Droid
{
    /// <summary>
    /// LargeHeap asks Android for a larger memory heap for the process.
    /// </summary>
    [Application(LargeHeap = true)]
    public class MainApplication : Application, ILifecycleObserver
    {
        Tracker mTracker;
        public MainApplication(IntPtr handle, JniHandleOwnership transer) : base(handle, transer)
        {

        }

        public Application NewInstance()
        {
            return new Application();
        }

		public override void OnCreate()
		{
			base.OnCreate();
            ProcessLifecycleOwner.Get().Lifecycle.AddObserver(this);

            var density = ApplicationContext.Resources.DisplayMetrics.Density;
            // A bucket name is logged only on an exact match of one of these densities; a value
            // such as 2.625 matches no case. The raw value is logged below either way.
            switch (density)
            {
                case 0.75f: this.Log("Density: ldpi"); break;
                case 1f: this.Log("Density: mdpi"); break;
                case 1.5f: this.Log("Density: hdpi"); break;
                case 2f: this.Log("Density: xhdpi"); break;
                case 3f: this.Log("Density: xxhdpi"); break;
                case 4f: this.Log("Density: xxxhdpi"); break;
            }
            this.Log($"Density: {ApplicationContext.Resources.DisplayMetrics.Density}");
        }

        /// <summary>
        /// The lifecycle attribute picks the event, and Export makes the method callable from Java
        /// so the lifecycle callback can reach it.
        /// </summary>
        [Lifecycle.Event.OnStop]
        [ExportAttribute]
        public void Stopped()
        {
            App.Instance.GoingBackground();
        }

        [Lifecycle.Event.OnStart]
        [Export]
        public void Started()
        {
            App_OnForeground();
        }

        void App_OnForeground()
        {
            App.Instance.Started();
        }

        public Tracker DefaultTracker
        {
            get
            {
                // The tracker is created on the first get and reused afterwards, so exception
                // reporting and auto activity tracking are switched on once.
                if (mTracker == null)
                {
                    var analytics = GoogleAnalytics.GetInstance(this);
                    mTracker = analytics.NewTracker("YOUR_GA_TRACKING_ID");
                    mTracker.EnableExceptionReporting(true);
                    mTracker.EnableAutoActivityTracking(true);
                }
                return mTracker;
            }
        }
    }
}
