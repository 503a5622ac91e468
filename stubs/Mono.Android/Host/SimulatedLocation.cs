// Part of the Android stand-in, not of Android: where the simulated phone is. The host or a test
// sets the position, which providers are on, and the addresses the geocoder knows.
using System.Collections.Generic;

namespace Android.Host
{
    public static class SimulatedLocation
    {
        /// <summary>The current fix; null while the phone has none.</summary>
        public static (double latitude, double longitude)? Position { get; private set; }

        public static ISet<string> EnabledProviders { get; } = new HashSet<string> { "network", "gps" };

        /// <summary>Addresses the geocoder answers with, nearest first.</summary>
        public static IList<Android.Locations.Address> Addresses { get; } = new List<Android.Locations.Address>();

        /// <summary>Moves the phone; listeners of enabled providers get the new fix.</summary>
        public static void MoveTo(double latitude, double longitude)
        {
            Position = (latitude, longitude);
            Android.Locations.LocationManager.Moved();
        }

        public static void Reset()
        {
            Position = null;
            EnabledProviders.Clear();
            EnabledProviders.Add("network");
            EnabledProviders.Add("gps");
            Addresses.Clear();
        }
    }
}
