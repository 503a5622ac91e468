// Stand-in for Android.Content.PM (Mono.Android): permission results and the package's own info,
// both as the host sets them, and the manifest values an activity declares.
namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Portrait = 1,
        FullSensor = 10,
    }

    [System.Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }

        /// <summary>Only the app's own package is installed.</summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            if (packageName != Android.Host.HostEnvironment.PackageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo
            {
                PackageName = packageName,
                VersionName = Android.Host.HostEnvironment.VersionName,
                VersionCode = Android.Host.HostEnvironment.VersionCode,
            };
        }
    }
}
