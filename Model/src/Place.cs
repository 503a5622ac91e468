/*
 * Holds a named location with coordinates and a timestamp, and supplies a default place and value
 * equality.
 */
using System;

namespace Model
{
    public class Place
    {
        public string Name { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public DateTimeOffset Timestamp { get; set; }

        public static String DefaultName;
        public static DateTimeOffset DefaultTimestamp = DateTimeOffset.MinValue;
        /// <summary>
        /// Captured once when the static fields are initialized, not on each read, so it keeps that
        /// moment for the life of the process.
        /// </summary>
        public static DateTimeOffset NowTimestamp = DateTimeOffset.Now;
        public const Double DefaultLastKnownLocationLatitude = 0;
        public const Double DefaultLastKnownLocationLongitude = 0;

        public Place(String name, Double latitude, Double longitude, DateTimeOffset timestamp)
        {
            Name = name;
            Latitude = latitude;
            Longitude = longitude;
            Timestamp = timestamp;
        }

        public static Place Default()
        {
            // DefaultName is a public static that this call resets to empty every time before
            // building the default.
            DefaultName = String.Empty;
            return new Place(DefaultName, DefaultLastKnownLocationLatitude, DefaultLastKnownLocationLongitude, DefaultTimestamp);
        }

        public override String ToString()
        {
            return String.Format("(Name={0}, Latitude={1}, Longitude={2}, Timestamp={3})", Name, Latitude, Longitude, Timestamp);
        }

        public Boolean Equals(Place other)
        {
            return this == other;
        }
        public override Boolean Equals(object obj)
        {
            return obj is Place && this == (Place)obj;
        }
        public static Boolean operator ==(Place x, Place y)
        {
            if (ReferenceEquals(x, null) || ReferenceEquals(y, null)) return ReferenceEquals(x, y);
            // Name, timestamp and both coordinates must match; since no positive double is smaller
            // than Double.Epsilon, each coordinate test passes only when the difference is exactly
            // zero.
            return x.Name == y.Name && Math.Abs(x.Latitude - y.Latitude) < Double.Epsilon && Math.Abs(x.Longitude - y.Longitude) < Double.Epsilon && x.Timestamp == y.Timestamp;
        }
        public static Boolean operator !=(Place x, Place y)
        {
            return !(x == y);
        }
        public override int GetHashCode()
        {
            // Hashes the same four fields that equality compares, through an anonymous type.
            return new { x1 = this.Name, x2 = this.Latitude, x3 = this.Longitude, x4 = this.Timestamp }.GetHashCode();
        }
    }
}
