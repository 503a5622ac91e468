using Telriria.Models;
using Newtonsoft.Json;

namespace Telriria.AdobeAnalytics
{
    /// <summary>
    /// Booking block of the analytics context (form or online): the step, the slot chosen, the
    /// specialist and the customer's contact data, the latter only as hashes.
    /// </summary>
    public class BookAnAppointment
    {
        [JsonProperty("step", NullValueHandling = NullValueHandling.Ignore)]
        public string Step { get; set; }

        [JsonProperty("weekDay", NullValueHandling = NullValueHandling.Ignore)]
        public string WeekDay { get; set; }

        [JsonProperty("time", NullValueHandling = NullValueHandling.Ignore)]
        public string Time { get; set; }

        [JsonProperty("specialist", NullValueHandling = NullValueHandling.Ignore)]
        public string Specialist { get; set; }

        [JsonProperty("emailHash", NullValueHandling = NullValueHandling.Ignore)]
        public string EmailHash { get; set; }

        [JsonProperty("phoneHash", NullValueHandling = NullValueHandling.Ignore)]
        public string PhoneHash { get; set; }

        public void SetAccountdata(Account account)
        {
            EmailHash = ContextData.EncodeString(account?.Email);
            PhoneHash = ContextData.EncodeString(account?.PhoneNumber);
        }

        public void SetSpecialist(string name)
        {
            Specialist = name;
        }
    }
}
