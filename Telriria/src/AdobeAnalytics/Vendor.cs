/*
 * Wraps a new Adobe object under the JSON key "adobe"; Build always creates it, so the key is
 * written.
 */
using Newtonsoft.Json;

namespace Telriria.AdobeAnalytics
{
    public class Vendor
    {
        internal static Vendor Build()
        {
            return new Vendor { Adobe = new Adobe() };
        }

        [JsonProperty("adobe", NullValueHandling = NullValueHandling.Ignore)]
        public Adobe Adobe { get; set; }
    }


}
