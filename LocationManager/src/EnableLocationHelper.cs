/*
 * Checks the device's location settings against a balanced-power request through Google Play
 * services and, when they fall short, asks the user to change them. The constructor builds and
 * connects a GoogleApiClient. RequestLocationUpdates then uses that client to check the settings
 * and, if they pass, to register this object for fused updates. When the check opens a resolution
 * dialog, the activity's result must be passed to ProcessActivityResult, which matches it by
 * request code 101 and on Ok runs RequestLocationUpdates again.
 */
using System;
using Android.App;
using Android.Content;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Locations;
using Android.OS;
using Android.Widget;
using Java.Lang;
using System.Threading.Tasks;

namespace LocationManager
{
    public class EnableLocationHelper : Java.Lang.Object, GoogleApiClient.IConnectionCallbacks, GoogleApiClient.IOnConnectionFailedListener, Android.Gms.Location.ILocationListener
    {
        GoogleApiClient googleApiClient;

        Activity Activity;

        public EnableLocationHelper(Activity activity)
        {
            Activity = activity;
            // The client carries the location API and reports its connection events to this
            // object; both the settings check and the update request below are made through it.
            googleApiClient = new GoogleApiClient.Builder(activity)
                .AddApi(LocationServices.API)
                .AddConnectionCallbacks(this)
                .AddOnConnectionFailedListener(this)
                .Build();
            googleApiClient.Connect();
        }

        public async Task RequestLocationUpdates()
        {
            // Asks for updates every 10000 ms, accepts them as often as every 1000 ms, and trades
            // accuracy for power.
            LocationRequest locationRequest = new LocationRequest()
                .SetInterval(10000)
                .SetFastestInterval(1000)
                .SetPriority(LocationRequest.PriorityBalancedPowerAccuracy);

            var locationAvailable = await CheckLocationAvailability(locationRequest);
            if (locationAvailable)
            {
                await LocationServices.FusedLocationApi.RequestLocationUpdates(googleApiClient, locationRequest, this);
            }
        }

        async Task<bool> CheckLocationAvailability(LocationRequest locationRequest)
        {
            LocationSettingsRequest request = new LocationSettingsRequest.Builder().AddLocationRequest(locationRequest).Build();

            var locationSettingsResult = await LocationServices.SettingsApi.CheckLocationSettingsAsync(googleApiClient, request);

            // A failed check with status code 6 starts the status's resolution UI under request
            // code 101, which ProcessActivityResult must match. Any other failure only shows a
            // toast. Both paths return false, so no updates are registered until the user acts.
            if (locationSettingsResult.Status.IsSuccess == false)
            {
                if (locationSettingsResult.Status.StatusCode == 6)
                {
                    locationSettingsResult.Status.StartResolutionForResult(Activity, 101);
                }
                else
                {
                    Toast.MakeText(Activity, "Location Services Not Available for the given request.", ToastLength.Long).Show();
                }
                return false;
            }

            return true;
        }

        public bool ProcessActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            if (requestCode == 101)
            {
                if (resultCode == Android.App.Result.Ok)
                {
                    // Starts a new settings check and registration without awaiting it, so true
                    // here means only that the user accepted the change.
                    RequestLocationUpdates();
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Location.Time counts milliseconds since the Unix epoch, so adding it to that start gives
        /// the fix time; a Time of 90000 gives one minute thirty past it.
        /// </summary>
        string DescribeLocation(Android.Locations.Location location)
        {
            return string.Format("{0}: {1}, {2} @ {3}",
                location.Provider,
                location.Latitude,
                location.Longitude,
                new DateTime(1970, 1, 1).AddMilliseconds(location.Time));
        }

        public void Dispose()
        {
        }

        public void OnConnected(Bundle connectionHint)
        {
        }

        public void OnConnectionFailed(Android.Gms.Common.ConnectionResult result)
        {
        }

        public void OnConnectionSuspended(int cause)
        {
        }

        public void OnLocationChanged(Android.Locations.Location location)
        {
        }
    }
}
