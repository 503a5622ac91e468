/*
 * Checks the distance and location lookups of TelririaLocationManager on the Android host, where
 * SimulatedLocation supplies both the fix and the geocoder addresses. The manager is a shared
 * Instance, so each test resets the simulation and sets the Activity itself.
 */
using System.Threading.Tasks;
using Android.Host;
using Android.Locations;
using LocationManager;
using Xunit;

namespace Tests.LocationManager
{
    [Collection("Android host")]
    public class TelririaLocationManagerTests
    {
        [Fact]
        public void DistanceIsInMetersOrMiles()
        {
            var manager = TelririaLocationManager.Instance;
            var equator = new TelririaCoordinate(0, 0);
            var north = new TelririaCoordinate(1, 0);

            // One degree of latitude at the equator on the WGS84 ellipsoid.
            Assert.Equal(110574.4, manager.Distance(equator, north, false), 0);
            // With the miles flag, the expected result is the same distance multiplied by
            // 0.6213711922, compared after rounding to whole numbers.
            Assert.Equal(110574.4 * 0.6213711922, manager.Distance(equator, north, true), 0);
        }

        [Fact]
        public async Task LocatesThePhoneAndNamesItsAddress()
        {
            SimulatedLocation.Reset();
            SimulatedLocation.Addresses.Add(new Address { Latitude = 55.68, Longitude = 12.57, Thoroughfare = "Vester Voldgade", SubThoroughfare = "1", PostalCode = "1552", Locality = "Copenhagen", CountryName = "Denmark" });
            SimulatedLocation.MoveTo(55.6761, 12.5683);
            var manager = TelririaLocationManager.Instance;
            manager.Activity = new Android.App.Activity();

            var location = await manager.GetLocationAsync();

            Assert.Equal(55.6761, location.Coordinate.Latitude);
            // The expected address joins the parts with single spaces and starts with a leading
            // space, in this order: street, number, postal code, locality, country.
            Assert.Equal(" Vester Voldgade 1 1552 Copenhagen Denmark", await manager.AddressForCurrentLocation());
        }

        [Fact]
        public async Task WithoutFixThereIsNoLocationNorAddress()
        {
            SimulatedLocation.Reset();
            var manager = TelririaLocationManager.Instance;
            manager.Activity = new Android.App.Activity();
            // Clearing Location drops any fix that an earlier test left on the singleton, so
            // neither a location nor an address is available.
            manager.Location = null;

            Assert.Null(manager.CurrentLocation);
            Assert.Null(await manager.AddressForCurrentLocation());
        }
    }
}
