/*
 * Tracks the device's position through Android's LocationManager. It uses the network provider for
 * last known fixes and continuous updates, with Google Play's fused client and a one-shot
 * awaitable listener as fallbacks. One lazily created instance is shared, and its Activity must be
 * set before any member reads the system service, permissions or geocoder. OnLocationChanged,
 * GetLocationAsync and the fused fetch all write the newest fix to _Location, and Location and
 * every member built on it read that cache first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Location;
using Android.Locations;
using Android.OS;
using Android.Runtime;

namespace LocationManager
{
    public enum TelririaAuthorizationStatus : uint
    {
        NotDetermined = 0,
        Restricted = 1,
        Denied = 2,
        AuthorizedAlways = 3,
        AuthorizedWhenInUse = 4,
    }

    public delegate void ReportsAuthorizationStatus(TelririaLocationManager manager, TelririaAuthorizationStatus status);
    public delegate void DidUpdateLocation(TelririaLocationManager manager, TelririaLocation location);

    public interface ITelririaLocationManager
    {
        Boolean LocationEnabled { get; }

        Boolean LocationEnabledAndAuthorized { get; }

        TelririaLocation CurrentLocation { get; }

        TelririaCoordinate CurrentCoordinate { get; }

        void RequestWhenInUseAuthorization();

        void RequestAlwaysAuthorization();

        void StartUpdatingLocations();

        void StopUpdatingLocations();

        event ReportsAuthorizationStatus ReportsAuthorizationStatusEvent;

        event DidUpdateLocation DidUpdateLocationeEvent;

        System.Threading.Tasks.Task<string> AddressForCurrentLocation();

        double Distance(TelririaCoordinate coord1, TelririaCoordinate coord2, Boolean useMiles);

    }

    public class TelririaLocationManager : Java.Lang.Object, Android.Locations.ILocationListener, ITelririaLocationManager
    {
        public EnableLocationHelper Helper;

        private Android.Locations.LocationManager _locationManager;

        private readonly string[] PermissionsLocation =
        {
            Manifest.Permission.AccessCoarseLocation,
            Manifest.Permission.AccessFineLocation,
        };

        private Android.Locations.Location _Location;

        public Activity Activity { get; set; }

        public const int RequestLocationId = 892;

        /// <summary>
        /// Lazy&lt;T&gt; builds the single instance on the first read of Instance and, by default,
        /// only once even when reads run at the same time.
        /// </summary>
        private static readonly Lazy<TelririaLocationManager> lazy =
        new Lazy<TelririaLocationManager>(() => new TelririaLocationManager());

        public static TelririaLocationManager Instance
        {
            get
            {
                return lazy.Value;
            }
        }

        /// <summary>
        /// Fetches the system LocationManager from Activity on first use and reuses it afterwards,
        /// so changing Activity later does not change the service used.
        /// </summary>
        protected Android.Locations.LocationManager locationManager
        {
            get
            {
                if (_locationManager == null)
                    _locationManager = Activity.GetSystemService(Context.LocationService) as Android.Locations.LocationManager;
                else
                    return _locationManager;

                return _locationManager;
            }
        }

        /// <summary>
        /// Returns the cached fix when there is one. Otherwise it returns the network provider's
        /// last known location. If that is null and both permission and the provider are on, it
        /// starts a fused fetch without waiting. That read returns null, and only a later read can
        /// see the fix the fetch stores in _Location.
        /// </summary>
        public Location Location
        { 
            get
            {

                if (_Location == null)
                {
                    var location = locationManager.GetLastKnownLocation(Provider);
                    if (location == null)
                    {
                        if (HasLocationPermissions && LocationEnabled)
                        {
                            UpdateLocationWithFusedClientAsync();
                        }
                    }
                    return location;
                }
                else
                {
                    return _Location;
                }
            }
            set
            {
                _Location = value;
            }

        }

        private async Task UpdateLocationWithFusedClientAsync()
        {
            var locationServices = Android.Gms.Location.LocationServices.GetFusedLocationProviderClient(Activity);

            var lastLocationTask = locationServices.GetLastLocationAsync();
            _Location = await locationServices.GetLastLocationAsync();

        }



        /// <summary>
        /// Fixed to the network provider, so LocationEnabled, Location and StartUpdatingLocations
        /// depend on network location being on, not GPS.
        /// </summary>
        private string Provider
        {
            get { return Android.Locations.LocationManager.NetworkProvider; }
        }

        public Boolean HasLocationPermissions
        {
            get
            {
                // Fine location covers both the network and the GPS provider read here; the
                // pairing and the onboarding ask for it alone.
                return Activity.CheckSelfPermission(Manifest.Permission.AccessFineLocation) == Permission.Granted;
            }

        }

        public void RequestLocationPermissions()
        {
            // Asks for both coarse and fine location. The outcome arrives in the activity's
            // permission callback under RequestLocationId, to be checked with
            // ArePermissionsGranted.
            Activity.RequestPermissions(PermissionsLocation, RequestLocationId);
        }

        public Boolean LocationEnabled
        {
            get
            {
                return Provider != null && locationManager.IsProviderEnabled(Provider);
            }
        }

        public bool LocationEnabledAndAuthorized
        {
            get
            {
                return LocationEnabled && HasLocationPermissions;
            }
        }

        public TelririaLocation CurrentLocation
        {
            get
            {
                // Null while no cached or last known fix exists; a fused fetch started by this
                // read fills the cache only for later calls.
                if (Location == null)
                {
                    return null;
                }
                else
                {
                    return new TelririaLocation(Location);
                }

            }
        }

        /// <summary>
        /// Waits up to five seconds for a network or GPS fix. The result, null on timeout, replaces
        /// the cache, so a timeout drops any earlier cached fix and later reads of Location fall
        /// back to the last known one.
        /// </summary>
        public async Task<TelririaLocation> GetLocationAsync()
        {
            var listener = new LocationListenerAwaitable();
            _Location = await listener.GetLocation(locationManager);
            if (_Location == null)
            {
                return null;
            } else
            {
                return new TelririaLocation(_Location);
            }
        }

        public TelririaCoordinate CurrentCoordinate
        {
            get
            {
                // Location must be non-null here, because the coordinate constructor reads its
                // latitude directly.
                return new TelririaCoordinate(Location);
            }
        }

        /// <summary>
        /// Android grants location at run time without this split, so both requests ask for the
        /// same permission pair.
        /// </summary>
        public void RequestWhenInUseAuthorization()
        {
            RequestLocationPermissions();
        }

        public void RequestAlwaysAuthorization()
        {
            RequestLocationPermissions();
        }

        public void StartUpdatingLocations()
        {
            // Updates are throttled to at least 1000 ms and 100 m between them.
            var requestMeters = 100;
            var requestTime = 1000;

            if (LocationEnabled)
            {
                // Registers this object, so fixes reach OnLocationChanged; this overload delivers
                // them on the calling thread's looper, so it must be called from a thread that has
                // one.
                locationManager.RequestLocationUpdates(Provider, requestTime, requestMeters, this);
            }
            else
            {
                Console.WriteLine(Provider + " is not available. Does the device have location services enabled?");
            }
        }

        public void StopUpdatingLocations()
        {
            // Removes only this object's registrations; the one-shot listener used by
            // GetLocationAsync removes its own.
            locationManager.RemoveUpdates(this);
        }

        /// <summary>
        /// False for any other request code. An empty grant array, as when the request is
        /// cancelled, gives false.
        /// </summary>
        public Boolean ArePermissionsGranted(int requestCode, string[] permissions, Permission[] grantResults)
        {
            if (requestCode != RequestLocationId)
            {
                return false;
            }

            return grantResults.Length > 0 && grantResults.All(p => p == Permission.Granted);
        }

        public async Task<string> AddressForCurrentLocation()
        {
            // Geocoding is attempted only when a cached or last known fix exists.
            var location = this.Location;
            if (location == null)
            {
                return null;
            }

            var geocoder = new Geocoder(Activity);
            IList<Address> addresses = null;

            // Asks for at most one address. The lookup needs the network and can throw; the
            // exception is logged and treated as no address.
            try
            {
                addresses = await geocoder.GetFromLocationAsync(Location.Latitude, Location.Longitude, 1);
            }
            catch (Exception e)
            {
                Console.WriteLine("TelririaLocationManager:: The phone may be offline:\n" + e);
            }

            string result = null;
            // A missing or empty result gives null, unlike the empty string returned below when
            // the first address has none of the parts used.
            if (addresses == null || !addresses.Any())
            {
                return result;
            }

            Address placemark = addresses[0];
            string output = "";
            output = output + "\nplacemark.Name " + placemark;
            output = output + "\nplacemark.Thoroughfare " + placemark.Thoroughfare;
            output = output + "\nplacemark.SubThoroughfare " + placemark.SubThoroughfare;
            output = output + "\nplacemark.PostalCode " + placemark.PostalCode;
            output = output + "\nplacemark.AddressDictionary " + placemark.GetAddressLine(0);
            output = output + "\nplacemark.Locality " + placemark.Locality;
            output = output + "\nplacemark.SubLocality " + placemark.SubLocality;
            output = output + "\nplacemark.AdministrativeArea " + placemark.AdminArea;
            output = output + "\nplacemark.SubAdministrativeArea " + placemark.SubAdminArea;
            output = output + "\nplacemark.Country " + placemark.CountryName;
            result = "";

            // Appends the non-null parts in the order street, house number, postal code, locality,
            // country, each with a leading space, so a non-empty result begins with a space. For
            // example, Thoroughfare "Main St" and SubThoroughfare "5" with nothing else give "
            // Main St 5".
            if (placemark.Thoroughfare != null)
            {
                result = result + " " + placemark.Thoroughfare;
            }

            if (placemark.SubThoroughfare != null)
            {
                result = result + " " + placemark.SubThoroughfare;
            }

            if (placemark.PostalCode != null)
            {
                result = result + " " + placemark.PostalCode;
            }

            if (placemark.Locality != null)
            {
                result = result + " " + placemark.Locality;
            }

            if (placemark.CountryName != null)
            {
                result = result + " " + placemark.CountryName;
            }

            return result;
        }

        /// <summary>
        /// Distance is in meters by default. With useMiles it uses a factor of 0.6213711922 per
        /// meter, so 1000 m gives about 621.37 (thousandths of a mile); callers divide by 1000 in
        /// either unit.
        /// </summary>
        public double Distance(TelririaCoordinate coord1, TelririaCoordinate coord2, bool useMiles)
        {
            // The provider names are only labels; DistanceTo works from the latitude and longitude
            // set below and returns meters as a float, widened to double here.
            Location locationA = new Location("LocationA");
            locationA.Latitude = coord1.Latitude;
            locationA.Longitude = coord1.Longitude;

            Location locationB = new Location("LocationB");
            locationB.Latitude = coord2.Latitude;
            locationB.Longitude = coord2.Longitude;
            double distance = locationB.DistanceTo(locationA);

            if (useMiles)
            {
                distance = distance * 0.6213711922;
            }

            return distance;
        }


        /// <summary>
        /// Creating the helper starts its Play services connection, and the task returned by
        /// RequestLocationUpdates is not awaited. Helper stays public so the activity result can be
        /// handed to Helper.ProcessActivityResult.
        /// </summary>
        public void EnableLocation()
        {
            Helper = new EnableLocationHelper(Activity);
            Helper.RequestLocationUpdates();
        }


        public event ReportsAuthorizationStatus ReportsAuthorizationStatusEvent;

        public event DidUpdateLocation DidUpdateLocationeEvent;

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
        }

        /// <summary>
        /// Caches the fix before raising the event, so subscribers that read Location or
        /// CurrentLocation see the new value.
        /// </summary>
        public void OnLocationChanged(Location location)
        {
            Location = location;

            DidUpdateLocationeEvent?.Invoke(this, new TelririaLocation(location));
        }

        /// <summary>
        /// Turns Android's callback listener into a single awaited fix. A background task registers
        /// for network and GPS updates on the main looper and blocks until the first callback or
        /// the timeout. It then unregisters and returns whatever arrived.
        /// </summary>
        private class LocationListenerAwaitable : Java.Lang.Object, Android.Locations.ILocationListener
        {
            /// <summary>
            /// Milliseconds the background task blocks while waiting for a first fix.
            /// </summary>
            private const int WAIT_TIMEOUT = 5000;
            private ManualResetEvent Mre;
            private Location _LastLocation;

            public async Task<Location> GetLocation(Android.Locations.LocationManager locationManager)
            {
                // Only a listener that has already received a fix returns at once, and
                // GetLocationAsync creates a new listener for each call.
                if (_LastLocation != null)
                {
                    return _LastLocation;
                }

                return await Task.Run(() =>
                {
                    Mre = new ManualResetEvent(false);
                    Console.WriteLine("Getting Location: Task Start");
                    // Registration is posted to the main looper because these overloads deliver
                    // callbacks on the registering thread's looper, which a pool thread lacks.
                    using (var mainLooper = new Handler(Looper.MainLooper))
                    {
                        mainLooper.Post(() =>
                        {
                            var requestMeters = 100;
                            var requestTime = 1000;
                            locationManager.RequestLocationUpdates(Android.Locations.LocationManager.NetworkProvider, requestTime, requestMeters, this);
                            locationManager.RequestLocationUpdates(Android.Locations.LocationManager.GpsProvider, requestTime, requestMeters, this);
                        });
                    }
                    Console.WriteLine("Getting Location: Task Wait");
                    // Wakes early when OnLocationChanged sets the event, otherwise after 5000 ms;
                    // the return value is ignored, so a timeout shows only as a null result.
                    Mre.WaitOne(WAIT_TIMEOUT);

                    // Cleared before unregistering, so a callback arriving in between finds no
                    // event to set, though its fix can still land in _LastLocation.
                    Mre = null;

                    // One call drops both the network and GPS registrations, since both use this
                    // listener.
                    locationManager.RemoveUpdates(this);

                    Console.WriteLine("Getting Location: End");

                    return _LastLocation;
                });
            }

            /// <summary>
            /// The first fix from either provider wakes the waiting task; fixes arriving before
            /// removal only overwrite _LastLocation.
            /// </summary>
            public void OnLocationChanged(Location location)
            {
                _LastLocation = location;
                Console.WriteLine("Getting Location: Task Restored");
                Mre?.Set();
            }

            public void OnProviderDisabled(string provider)
            {
            }

            public void OnProviderEnabled(string provider)
            {
            }

            public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
            {
            }
        }

    }
}
