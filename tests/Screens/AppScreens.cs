using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Host;
using Android.Runtime;
using Telriria.Droid;
using StorageManager;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// The app's process on the Android stand-in, as the host runner makes it: MainApplication
    /// created once, then the launcher opened as the user opens the app.
    /// </summary>
    internal static class AppScreens
    {
        private static readonly Lazy<MainApplication> application = new Lazy<MainApplication>(() =>
        {
            var app = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            Lifecycle.StartApplication(app);
            return app;
        });

        /// <summary>Opens the app from its launcher, nothing left open from before, with onboarding and pairing done or not.</summary>
        public static Activity Launch(bool onboardingStarted, bool pairingEnded)
        {
            _ = application.Value;
            foreach (var open in Lifecycle.Activities.Reverse())
                Lifecycle.Run(() => Lifecycle.Destroy(open));
            TelririaStorageManager.Instance.SetBoolForKey(onboardingStarted, "PAIRING_FLOW_STARTED");
            TelririaStorageManager.Instance.SetBoolForKey(pairingEnded, "PAIRING_FLOW_ENDED");
            Lifecycle.Start<SplashActivity>();
            Until(() => !(Lifecycle.Current is SplashActivity));
            return Lifecycle.Current;
        }

        /// <summary>Waits up to 10 s (or the seconds given) for the screen to show what the app is still working on.</summary>
        public static void Until(Func<bool> condition, int seconds = 10)
        {
            for (var i = 0; i < seconds * 20 && !condition(); i++)
            {
                Thread.Sleep(50);
                Lifecycle.Idle();
            }
            Assert.True(condition(), Lifecycle.Describe());
        }

        /// <summary>Starts the app's work on the main thread, where its screens start it, and hands back its task.</summary>
        public static Task<T> OnMainThread<T>(Func<Task<T>> work)
        {
            Task<T> task = null;
            Lifecycle.Run(() => task = work());
            return task;
        }

        /// <summary>Waits until the screen shows the text (a fragment, a view's id and type, its text).</summary>
        public static void Shows(string text, int seconds = 10) => Until(() => Lifecycle.Describe().Contains(text), seconds);
    }
}
