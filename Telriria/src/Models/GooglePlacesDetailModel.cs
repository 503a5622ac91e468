/*
 * Data classes that mirror the nested JSON of a place details response, so the deserializer can
 * walk result, geometry and location down to the coordinates. Only the status and the latitude and
 * longitude are captured, and Newtonsoft ignores the other fields by default.
 */
using Newtonsoft.Json;

namespace Telriria.Models
{

    public class GooglePlacesDetailModel
    {
        [JsonProperty("result")]
        public GooglePlaceDetailsResultModel Result { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }
    public class GooglePlaceDetailsResultModel
    {
        [JsonProperty("geometry")]
        public GooglePlaceDetailsResultGeometry Geometry { get; set; }
    }
    public class GooglePlaceDetailsResultGeometry
    {
        [JsonProperty("location")]
        public GooglePlaceDetailsResultLocation Location { get; set; }
    }
    public class GooglePlaceDetailsResultLocation
    {
        [JsonProperty("lat")]
        public double Latitude { get; set; }
        [JsonProperty("lng")]
        public double Longitude { get; set; }
    }
}
