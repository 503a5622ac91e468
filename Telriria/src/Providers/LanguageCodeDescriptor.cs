/*
 * Holds one language, country and region selection and derives combined codes from it, serialized
 * with Newtonsoft.Json.
 */
namespace Telriria.Providers
{
    using System;

    using Newtonsoft.Json;

    [Serializable]
    public class LanguageCodeDescriptor
    {
        /// <summary>
        /// Joined with an underscore: language "it" and country "IT" give "it_IT"; the Standard
        /// variant below uses a hyphen instead, giving "it-IT".
        /// </summary>
        [JsonProperty("CountryLanguageCode")]
        public string CountryLanguageCode { get => this.LanguageCode + '_' + this.CountryCode; }

        [JsonProperty("CountryLanguageCodeStandard")]
        public string CountryLanguageCodeStandard { get => this.LanguageCode + '-' + this.CountryCode; }

        [JsonProperty("RegionCode")]
        public string RegionCode { get; private set; }
        
        [JsonProperty("LanguageCode")]
        public string LanguageCode { get; private set; }

        [JsonProperty("CountryCode")]
        public string CountryCode { get; private set; }
        public LanguageCodeDescriptor(string language, string country, string region)
        {
            this.LanguageCode = language;
            this.CountryCode = country;
            // Region is stored lower-cased so later comparisons of RegionCode match regardless of
            // source casing; a null region stays null.
            this.RegionCode = region?.ToLower();
        }
    }
}
