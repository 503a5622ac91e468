// Part of the Android stand-in, not of Android: the host's side of the application and activity
// lifecycles, calling the callbacks in Android's order.
using Android.App;
using Android.OS;

namespace Android.Host
{
    public static class Lifecycle
    {
        public static void Create(Activity activity, Bundle state = null)
        {
            activity.PerformCreate(state);
            activity.PerformStart();
            activity.PerformResume();
        }

        public static void Destroy(Activity activity)
        {
            activity.PerformPause();
            activity.PerformStop();
            activity.PerformDestroy();
        }
    }
}
