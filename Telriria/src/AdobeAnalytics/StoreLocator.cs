/*
 * Holds the shown store's name, geo, email, address and opening hours as plain strings for the
 * analytics context; any property left null is omitted from the serialized JSON rather than
 * written as null.
 */
using Newtonsoft.Json;

namespace Telriria.AdobeAnalytics
{
    /// <summary>
    /// Store-locator block of the analytics context: the store shown.
    /// </summary>
    public class StoreLocator
    {
        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty("geo", NullValueHandling = NullValueHandling.Ignore)]
        public string Geo { get; set; }

        [JsonProperty("email", NullValueHandling = NullValueHandling.Ignore)]
        public string Email { get; set; }

        [JsonProperty("address", NullValueHandling = NullValueHandling.Ignore)]
        public string Address { get; set; }

        [JsonProperty("openingHours", NullValueHandling = NullValueHandling.Ignore)]
        public string OpeningHours { get; set; }
    }
}
