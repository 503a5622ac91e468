using Telriria.NavigationModel;
using Newtonsoft.Json;

namespace Telriria.AdobeAnalytics
{
    /// <summary>
    /// Event block of the analytics context, sent with state tracking: the page view of the screen.
    /// </summary>
    public class Event
    {
        [JsonProperty("eventName", NullValueHandling = NullValueHandling.Ignore)]
        public string EventName { get; set; }

        internal static Event Build(NavigationDescriptor navigationDescriptor)
        {
            return new Event { EventName = navigationDescriptor?.TrackStateName };
        }
    }
}
