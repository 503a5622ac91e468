/*
 * Holds a latitude and longitude pair as a serializable value type behind a small interface, built
 * from raw values or copied from an Android Location, and printed as "(lat, lon)".
 */
using System;

namespace LocationManager
{
    public interface ITelririaCoordinate
    {
        string ToString();
        bool isValid();
    }


    [Serializable()]
    public struct TelririaCoordinate : ITelririaCoordinate
    {
        public double Latitude;
        public double Longitude;
        /// <summary>
        /// The location must be non-null, because both values are read from it at once.
        /// </summary>
        public TelririaCoordinate(Android.Locations.Location location) : this(location.Latitude, location.Longitude)
        {
        }

        public Boolean isValid()
        {
            // Every coordinate counts as valid, including the default (0, 0).
            return true;
        }

        public TelririaCoordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public override string ToString()
        {
            return "(" + Latitude.ToString() + ", " + Longitude.ToString() + ")";
        }
    }
}
