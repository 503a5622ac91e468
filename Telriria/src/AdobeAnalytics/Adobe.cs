/*
 * Carries the Marketing Cloud visitor id, read once when constructed, serialized as "mcid" and
 * omitted when null.
 */
using Com.Adobe.Mobile;
using Newtonsoft.Json;

namespace Telriria.AdobeAnalytics
{
    public class Adobe
    {
        public Adobe()
        {
            this.Mcid = Visitor.MarketingCloudId;
        }

        [JsonProperty("mcid", NullValueHandling = NullValueHandling.Ignore)]
        public string Mcid { get; set; }
    }
}
