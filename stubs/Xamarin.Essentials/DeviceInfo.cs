// Stand-in for Xamarin.Essentials.DeviceInfo and DevicePlatform: the device is the Android host,
// its model and OS version those of Android.OS.Build.
using System;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;

        public static string Model => Android.OS.Build.Model;

        public static string VersionString => Android.OS.Build.VERSION.Release;

        public static Version Version => Xamarin.Essentials.Platform.ParseVersion(VersionString);
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string devicePlatform;

        DevicePlatform(string devicePlatform) { this.devicePlatform = devicePlatform; }

        /// <summary>
        /// This stub defines only Android and iOS, while Xamarin.Essentials' DevicePlatform also
        /// has Unknown, UWP, macOS, tvOS, watchOS and Tizen, and a public Create method.
        /// </summary>
        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => devicePlatform == other.devicePlatform;

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => devicePlatform?.GetHashCode() ?? 0;

        public override string ToString() => devicePlatform ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }
}
