/*
 * Builds the page block of the analytics context from a navigation descriptor. Page.Build copies
 * the descriptor's page id, track-state name and entry point into a new PageInfo and Attributes,
 * and any property left null is dropped from the JSON.
 */
using Telriria.NavigationModel;
using Newtonsoft.Json;

namespace Telriria.AdobeAnalytics
{
    /// <summary>
    /// Page block of the analytics context: the screen's id and name, and how it was entered.
    /// </summary>
    public class Page
    {
        [JsonProperty("pageInfo", NullValueHandling = NullValueHandling.Ignore)]
        public PageInfo PageInfo { get; set; }

        [JsonProperty("attributes", NullValueHandling = NullValueHandling.Ignore)]
        public Attributes Attributes { get; set; }

        /// <summary>
        /// A null descriptor still yields both nested objects with every field null, so they
        /// serialize as empty objects rather than being omitted.
        /// </summary>
        internal static Page Build(NavigationDescriptor navigationDescriptor)
        {
            return new Page
            {
                PageInfo = new PageInfo
                {
                    PageId = navigationDescriptor?.PageId,
                    PageName = navigationDescriptor?.TrackStateName
                },
                Attributes = new Attributes { PageEntryPoint = navigationDescriptor?.PageEntry }
            };
        }
    }

    public class PageInfo
    {
        [JsonProperty("pageId", NullValueHandling = NullValueHandling.Ignore)]
        public long? PageId { get; set; }

        [JsonProperty("pageName", NullValueHandling = NullValueHandling.Ignore)]
        public string PageName { get; set; }

        /// <summary>
        /// Build never sets the booking type or flow; they stay null, and so are absent from the
        /// JSON, unless a caller fills them afterwards.
        /// </summary>
        [JsonProperty("bookingType", NullValueHandling = NullValueHandling.Ignore)]
        public string BookingType { get; set; }

        [JsonProperty("bookingFlow", NullValueHandling = NullValueHandling.Ignore)]
        public string BookingFlow { get; set; }
    }

    public class Attributes
    {
        [JsonProperty("pageEntryPoint", NullValueHandling = NullValueHandling.Ignore)]
        public string PageEntryPoint { get; set; }
    }
}
