// Stand-in for Xamarin.Essentials.AppInfo: the app's package and version are the Android host's
// (Android.Host.HostEnvironment), as Essentials reads them from the package manager.
using System;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string PackageName => Android.Host.HostEnvironment.PackageName;

        public static string VersionString => Android.Host.HostEnvironment.VersionName;

        public static Version Version => Platform.ParseVersion(VersionString);

        public static string BuildString => Android.Host.HostEnvironment.VersionCode.ToString();

        /// <summary>Opens the app's settings page: the host has no settings app.</summary>
        public static void ShowSettingsUI() { }
    }
}
