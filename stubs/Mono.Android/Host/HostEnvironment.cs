// Part of the Android stand-in, not of Android: what the host (a runner or a test) sets up for the
// app -- its package, its files on this machine, the network, and the user's answers to permission
// requests.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.Host
{
    public static class HostEnvironment
    {
        public static string PackageName { get; set; } = "com.telriria.app";
        public static string VersionName { get; set; } = "3.0.0";
        public static int VersionCode { get; set; } = 1;

        /// <summary>The app's private data folder (shared_prefs/, external storage).</summary>
        public static string DataDirectory { get; set; } = Path.Combine(AppContext.BaseDirectory, "appdata");

        /// <summary>The app's res/ folder (raw/ resources) and its assets, copied beside the program.</summary>
        public static string ResourcesDirectory { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string AssetsDirectory { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets");

        public static bool NetworkConnected { get; set; } = true;

        /// <summary>Permissions the user has granted.</summary>
        public static ISet<string> GrantedPermissions { get; } = new HashSet<string>();

        /// <summary>Permissions the user has refused once (the rationale is then shown).</summary>
        public static ISet<string> DeniedPermissions { get; } = new HashSet<string>();

        /// <summary>How the user answers the next permission or settings dialog.</summary>
        public static bool UserAccepts { get; set; } = true;

        /// <summary>Toasts shown, newest last.</summary>
        public static IList<string> Toasts { get; } = new List<string>();
    }
}
