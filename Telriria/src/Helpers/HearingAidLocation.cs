/*
 * Pairs a coordinate with a timestamp; JSON deserialization uses the two-argument constructor.
 */
using System;
using Newtonsoft.Json;
using LocationManager;

namespace Telriria.Helpers
{
    public class HearingAidLocation
    {
        public double EPSILON = 1.0E-10;

        [JsonConstructor]
        public HearingAidLocation(TelririaCoordinate location, DateTime timestamp)
        {
            Location = location;
            Timestamp = timestamp;
        }

        public HearingAidLocation(TelririaCoordinate location) : this(location, DateTime.Now) { }

        public TelririaCoordinate Location { get; private set; }

        /// <summary>
        /// Fails if either latitude or longitude lies within EPSILON of zero, so (0.0, 12.5) is
        /// invalid.
        /// </summary>
        public bool IsValidLocation()
        {
            return Math.Abs(Location.Latitude) > EPSILON && Math.Abs(Location.Longitude) > EPSILON;
        }
        public DateTime Timestamp { get; private set; }
    }
}
