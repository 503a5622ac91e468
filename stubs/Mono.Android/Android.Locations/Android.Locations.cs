// Stand-in for Android.Locations (Mono.Android): Location with Android's WGS84 distance, the
// location service answering from Android.Host.SimulatedLocation, and the geocoder.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;

namespace Android.Locations
{
    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2,
    }

    public interface ILocationListener : Android.Runtime.IJavaObject
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }

        public string Provider { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        /// <summary>Milliseconds since 1970.</summary>
        public long Time { get; set; }

        /// <summary>
        /// Meters along the WGS84 ellipsoid, by Vincenty's inverse formula, as Android computes it.
        /// </summary>
        public float DistanceTo(Location dest)
        {
            const int MaxIters = 20;
            double lat1 = Latitude * Math.PI / 180, lat2 = dest.Latitude * Math.PI / 180;
            double lon1 = Longitude * Math.PI / 180, lon2 = dest.Longitude * Math.PI / 180;
            double a = 6378137.0, b = 6356752.3142, f = (a - b) / a;
            double aSqMinusBSqOverBSq = (a * a - b * b) / (b * b);
            double L = lon2 - lon1, A = 0.0;
            double U1 = Math.Atan((1.0 - f) * Math.Tan(lat1)), U2 = Math.Atan((1.0 - f) * Math.Tan(lat2));
            double cosU1 = Math.Cos(U1), cosU2 = Math.Cos(U2), sinU1 = Math.Sin(U1), sinU2 = Math.Sin(U2);
            double cosU1cosU2 = cosU1 * cosU2, sinU1sinU2 = sinU1 * sinU2;
            double sigma = 0, deltaSigma = 0, lambda = L;
            for (int iter = 0; iter < MaxIters; iter++)
            {
                double lambdaOrig = lambda;
                double cosLambda = Math.Cos(lambda), sinLambda = Math.Sin(lambda);
                double t1 = cosU2 * sinLambda, t2 = cosU1 * sinU2 - sinU1 * cosU2 * cosLambda;
                double sinSqSigma = t1 * t1 + t2 * t2, sinSigma = Math.Sqrt(sinSqSigma);
                double cosSigma = sinU1sinU2 + cosU1cosU2 * cosLambda;
                sigma = Math.Atan2(sinSigma, cosSigma);
                double sinAlpha = sinSigma == 0 ? 0.0 : cosU1cosU2 * sinLambda / sinSigma;
                double cosSqAlpha = 1.0 - sinAlpha * sinAlpha;
                double cos2SM = cosSqAlpha == 0 ? 0.0 : cosSigma - 2.0 * sinU1sinU2 / cosSqAlpha;
                double uSquared = cosSqAlpha * aSqMinusBSqOverBSq;
                A = 1 + (uSquared / 16384.0) * (4096.0 + uSquared * (-768 + uSquared * (320.0 - 175.0 * uSquared)));
                double B = (uSquared / 1024.0) * (256.0 + uSquared * (-128.0 + uSquared * (74.0 - 47.0 * uSquared)));
                double C = (f / 16.0) * cosSqAlpha * (4.0 + f * (4.0 - 3.0 * cosSqAlpha));
                double cos2SMSq = cos2SM * cos2SM;
                deltaSigma = B * sinSigma * (cos2SM + (B / 4.0) * (cosSigma * (-1.0 + 2.0 * cos2SMSq)
                    - (B / 6.0) * cos2SM * (-3.0 + 4.0 * sinSigma * sinSigma) * (-3.0 + 4.0 * cos2SMSq)));
                lambda = L + (1.0 - C) * f * sinAlpha * (sigma + C * sinSigma * (cos2SM + C * cosSigma * (-1.0 + 2.0 * cos2SM * cos2SM)));
                if (Math.Abs((lambda - lambdaOrig) / lambda) < 1.0e-12)
                    break;
            }
            return (float)(b * A * (sigma - deltaSigma));
        }

        internal static Location Current(string provider)
        {
            var position = Android.Host.SimulatedLocation.Position;
            if (position == null)
                return null;
            return new Location(provider)
            {
                Latitude = position.Value.latitude,
                Longitude = position.Value.longitude,
                Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            };
        }
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        static readonly List<(string provider, ILocationListener listener)> listeners = new List<(string, ILocationListener)>();

        public bool IsProviderEnabled(string provider) => Android.Host.SimulatedLocation.EnabledProviders.Contains(provider);

        public Location GetLastKnownLocation(string provider) => IsProviderEnabled(provider) ? Location.Current(provider) : null;

        /// <summary>The listener hears of the current fix at once (if any) and of every move after.</summary>
        public void RequestLocationUpdates(string provider, long minTimeMs, float minDistanceM, ILocationListener listener)
        {
            lock (listeners)
                listeners.Add((provider, listener));
            Deliver(provider, listener);
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (listeners)
                listeners.RemoveAll(l => l.listener == listener);
        }

        internal static void Moved()
        {
            lock (listeners)
                foreach (var l in listeners)
                    Deliver(l.provider, l.listener);
        }

        static void Deliver(string provider, ILocationListener listener)
        {
            var location = Android.Host.SimulatedLocation.EnabledProviders.Contains(provider) ? Location.Current(provider) : null;
            if (location != null)
                new Handler(Looper.MainLooper).Post(() => listener.OnLocationChanged(location));
        }
    }

    public class Address : Java.Lang.Object
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Thoroughfare { get; set; }
        public string SubThoroughfare { get; set; }
        public string PostalCode { get; set; }
        public string Locality { get; set; }
        public string SubLocality { get; set; }
        public string AdminArea { get; set; }
        public string SubAdminArea { get; set; }
        public string CountryName { get; set; }
        public IList<string> AddressLines { get; } = new List<string>();

        public string GetAddressLine(int index) => index < AddressLines.Count ? AddressLines[index] : null;
    }

    /// <summary>Answers with the host's addresses, nearest to the asked point first.</summary>
    public class Geocoder : Java.Lang.Object
    {
        public Geocoder(Context context) { }

        public Task<IList<Address>> GetFromLocationAsync(double latitude, double longitude, int maxResults)
        {
            if (!Android.Host.HostEnvironment.NetworkConnected)
                return Task.FromException<IList<Address>>(new Java.IO.IOException("Service not Available"));
            var here = new Location("geocoder") { Latitude = latitude, Longitude = longitude };
            IList<Address> found = Android.Host.SimulatedLocation.Addresses
                .OrderBy(a => here.DistanceTo(new Location("geocoder") { Latitude = a.Latitude, Longitude = a.Longitude }))
                .Take(maxResults).ToList();
            return Task.FromResult(found);
        }
    }
}
