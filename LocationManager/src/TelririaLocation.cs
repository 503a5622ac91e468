/*
 * Wraps a TelririaCoordinate taken from an Android Location or given directly, and prints it in
 * the same "(lat, lon)" form.
 */
using Android.Locations;

namespace LocationManager
{
    public class TelririaLocation
    {

        public TelririaCoordinate Coordinate;


        public TelririaLocation(Location location)
        {
            // A null location leaves Coordinate at the struct default (0, 0) instead of failing.
            if (location != null)
            {
                Coordinate = new TelririaCoordinate(location.Latitude, location.Longitude);
            }
        }

        public TelririaLocation(TelririaCoordinate coordinate)
        {
            Coordinate = coordinate;
        }



        public override string ToString()
        {
            return "(" + Coordinate.Latitude.ToString() + ", " + Coordinate.Longitude.ToString() + ")";
        }


    }
}
