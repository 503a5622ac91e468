using Newtonsoft.Json;

namespace Telriria.AdobeAnalytics
{
    /// <summary>
    /// User block of the analytics context: the installation, the country and language chosen,
    /// and the stored account's e-mail only as its hash.
    /// </summary>
    public class User
    {
        [JsonProperty("installationId", NullValueHandling = NullValueHandling.Ignore)]
        public string InstallationId { get; set; }

        [JsonProperty("country", NullValueHandling = NullValueHandling.Ignore)]
        public string Country { get; set; }

        [JsonProperty("language", NullValueHandling = NullValueHandling.Ignore)]
        public string Language { get; set; }

        [JsonProperty("emailHash", NullValueHandling = NullValueHandling.Ignore)]
        public string EmailHash { get; set; }

        internal static User Build()
        {
            var language = MyStorageManager.GetLanguageCode();
            return new User
            {
                InstallationId = MyStorageManager.GetinstallationId(),
                Country = language?.CountryCode,
                Language = language?.LanguageCode,
                EmailHash = ContextData.EncodeString(MyStorageManager.RetrieveAccount()?.Email)
            };
        }
    }
}
