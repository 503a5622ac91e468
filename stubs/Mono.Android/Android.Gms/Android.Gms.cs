// Stand-in for the Google Play services location API (Xamarin.GooglePlayServices): the API client,
// the fused location provider and the location-settings check, answering from
// Android.Host.SimulatedLocation. A resolution dialog is answered as the host says.
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
    }
}

namespace Android.Gms.Common.Apis
{
    public class Api : Java.Lang.Object
    {
    }

    public class Statuses : Java.Lang.Object
    {
        public const int Success = 0;
        public const int ResolutionRequired = 6;

        internal Statuses(int statusCode) { StatusCode = statusCode; }

        public int StatusCode { get; }
        public bool IsSuccess => StatusCode == Success;

        /// <summary>
        /// Shows the settings dialog: accepting turns the location providers on; the activity gets
        /// the answer in OnActivityResult.
        /// </summary>
        public void StartResolutionForResult(Activity activity, int requestCode)
        {
            var accepted = Android.Host.HostEnvironment.UserAccepts;
            if (accepted)
            {
                Android.Host.SimulatedLocation.EnabledProviders.Add(Android.Locations.LocationManager.NetworkProvider);
                Android.Host.SimulatedLocation.EnabledProviders.Add(Android.Locations.LocationManager.GpsProvider);
            }
            activity.DeliverResult(requestCode, accepted ? Result.Ok : Result.Canceled, null);
        }
    }

    public class GoogleApiClient : Java.Lang.Object
    {
        public interface IConnectionCallbacks : Android.Runtime.IJavaObject
        {
            void OnConnected(Bundle connectionHint);
            void OnConnectionSuspended(int cause);
        }

        public interface IOnConnectionFailedListener : Android.Runtime.IJavaObject
        {
            void OnConnectionFailed(ConnectionResult result);
        }

        IConnectionCallbacks callbacks;

        public bool IsConnected { get; private set; }

        /// <summary>Play services are present: the client connects on the main thread.</summary>
        public void Connect()
        {
            // The connection always succeeds, so OnConnectionSuspended is never called.
            new Handler(Looper.MainLooper).Post(() =>
            {
                IsConnected = true;
                callbacks?.OnConnected(null);
            });
        }

        public class Builder : Java.Lang.Object
        {
            readonly GoogleApiClient client = new GoogleApiClient();

            public Builder(Context context) { }

            public Builder AddApi(Api api) => this;
            public Builder AddConnectionCallbacks(IConnectionCallbacks callbacks) { client.callbacks = callbacks; return this; }
            /// <summary>
            /// The listener is dropped, so connection failures are never reported, unlike on
            /// Android.
            /// </summary>
            public Builder AddOnConnectionFailedListener(IOnConnectionFailedListener listener) => this;
            public GoogleApiClient Build() => client;
        }
    }
}

namespace Android.Gms.Location
{
    using Android.Gms.Common.Apis;
    using Android.Locations;

    public interface ILocationListener : Android.Runtime.IJavaObject
    {
        void OnLocationChanged(Location location);
    }

    public class LocationRequest : Java.Lang.Object
    {
        public const int PriorityBalancedPowerAccuracy = 102;

        public long Interval { get; private set; }
        public long FastestInterval { get; private set; }
        public int Priority { get; private set; }

        public LocationRequest SetInterval(long millis) { Interval = millis; return this; }
        public LocationRequest SetFastestInterval(long millis) { FastestInterval = millis; return this; }
        public LocationRequest SetPriority(int priority) { Priority = priority; return this; }
    }

    public class LocationSettingsRequest : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            /// <summary>
            /// The request is dropped, so the settings check never looks at its priority, unlike on
            /// Android.
            /// </summary>
            public Builder AddLocationRequest(LocationRequest request) => this;
            public LocationSettingsRequest Build() => new LocationSettingsRequest();
        }
    }

    public class LocationSettingsResult : Java.Lang.Object
    {
        internal LocationSettingsResult(Statuses status) { Status = status; }

        public Statuses Status { get; }
    }

    public interface ISettingsApi
    {
        Task<LocationSettingsResult> CheckLocationSettingsAsync(GoogleApiClient client, LocationSettingsRequest request);
    }

    public interface IFusedLocationProviderApi
    {
        Task<Statuses> RequestLocationUpdates(GoogleApiClient client, LocationRequest request, ILocationListener listener);
    }

    public class FusedLocationProviderClient : Java.Lang.Object
    {
        public Task<Location> GetLastLocationAsync() => Task.FromResult(Location.Current("fused"));
    }

    public static class LocationServices
    {
        public static Api API { get; } = new Api();
        public static IFusedLocationProviderApi FusedLocationApi { get; } = new FusedApi();
        public static ISettingsApi SettingsApi { get; } = new Settings();

        public static FusedLocationProviderClient GetFusedLocationProviderClient(Context context) => new FusedLocationProviderClient();

        /// <summary>The settings suit a request when a location provider is on; else they need resolving.</summary>
        sealed class Settings : ISettingsApi
        {
            public Task<LocationSettingsResult> CheckLocationSettingsAsync(GoogleApiClient client, LocationSettingsRequest request)
                => Task.FromResult(new LocationSettingsResult(new Statuses(Android.Host.SimulatedLocation.EnabledProviders.Count > 0 ? Statuses.Success : Statuses.ResolutionRequired)));
        }

        /// <summary>The fused provider passes on the network provider's fixes.</summary>
        sealed class FusedApi : IFusedLocationProviderApi
        {
            public Task<Statuses> RequestLocationUpdates(GoogleApiClient client, LocationRequest request, ILocationListener listener)
            {
                var manager = (LocationManager)Application.Context.GetSystemService(Context.LocationService);
                // Only the interval is passed on: FastestInterval and Priority are ignored,
                // whereas Android's fused provider uses both.
                manager.RequestLocationUpdates(LocationManager.NetworkProvider, request.Interval, 0, new Relay(listener));
                return Task.FromResult(new Statuses(Statuses.Success));
            }

            sealed class Relay : Java.Lang.Object, Android.Locations.ILocationListener
            {
                readonly ILocationListener listener;
                public Relay(ILocationListener listener) { this.listener = listener; }
                public void OnLocationChanged(Location location) => listener.OnLocationChanged(location);
                public void OnProviderDisabled(string provider) { }
                public void OnProviderEnabled(string provider) { }
                public void OnStatusChanged(string provider, Availability status, Bundle extras) { }
            }
        }
    }
}
