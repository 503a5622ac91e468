// Stand-in for Xamarin.Essentials.Platform: the set-up the app calls, and the version parsing its
// AppInfo and DeviceInfo share.
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle) { }

        /// <summary>Essentials' own permission requests: none of the called members makes one, so none is pending.</summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        internal static Version ParseVersion(string version)
        {
            if (Version.TryParse(version, out var number))
                return number;
            return int.TryParse(version, out var major) ? new Version(major, 0) : new Version(0, 0);
        }
    }
}
