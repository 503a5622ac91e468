/*
 * Builds the analytics context payload for one tracked page state or action, and flattens it into
 * a dictionary of Java.Lang.Object values. The constructor fills each section from the navigation
 * descriptor or from static builders. Properties left null are dropped from the JSON because every
 * property ignores nulls. GetDictionary goes through JSON: it serializes the object, parses it
 * back into nested dictionaries and flattens them to one level. EncodeString hashes text with one
 * static SHA-256 instance shared by every call.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Telriria.Helpers;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Telriria.AdobeAnalytics
{
    public partial class ContextData
    {
        /// <summary>
        /// Converts the ContextData to a Dictionary.
        /// This method flattens the ContextData object.
        /// </summary>
        /// <returns>A Dictionary with all the key properties of ContextData</returns>
        public Dictionary<string, Java.Lang.Object> GetDictionary()
        {
            var jsonString = this.ToJson();
            this.Log("test adobe " + jsonString);
            // Parsing the JSON back gives nested dictionaries that mirror the serialized object,
            // and the flattening step then walks them.
            var resultDictionary = JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(jsonString);
            return DictionaryToOneLevelDicionary(resultDictionary);
        }

        /// <summary>
        /// <para>Transforms a multilevel dictionary in a one level Dictionary</para> 
        /// </summary>
        /// <param name="dict">Dictionary of string and objects - 
        /// objects can be nested dictionaries of strings and objects</param>
        /// <returns>A new one level dictionary </returns>
        private Dictionary<string, Java.Lang.Object> DictionaryToOneLevelDicionary(Dictionary<string, object> dict)
        {
            // PopulateDictionary writes into this new dictionary, so each call returns a fresh
            // instance rather than reusing earlier results.
            var oneLevelDictionary = new Dictionary<string, Java.Lang.Object>();
            PopulateDictionary(oneLevelDictionary, dict, "");
            return oneLevelDictionary;
        }

        public ContextData(NavigationModel.NavigationDescriptor navigationDescriptor,
            TrackType trackType)
        {
            this.Page = Page.Build(navigationDescriptor);
            // Page must be built first because the instance id comes from its page info. When
            // PageInfo is null the whole expression yields null, and "pageInstanceId" is left out
            // of the JSON.
            this.PageInstanceId = this.Page.PageInfo?.PageId.ToString();
            this.Products = this.BuildProducts();
            // Only state tracks get an event section. For actions, Event stays null and "event" is
            // omitted.
            if (trackType == TrackType.State)
            {
                this.Event = AdobeAnalytics.Event.Build(navigationDescriptor);
            }
            this.User = AdobeAnalytics.User.Build();
            this.Vendor = AdobeAnalytics.Vendor.Build();
            this.Component = AdobeAnalytics.Component.Build(navigationDescriptor);
        }

        internal static string EncodeString(string input)
        {
            if (input != null)
            {
                byte[] msg = System.Text.Encoding.UTF8.GetBytes(input);
                // SHA-256 always yields 32 bytes, which Base64 turns into a 44-character string
                // whatever the input length. Null input returns null without hashing.
                byte[] hashString = hash.ComputeHash(msg);
                return Convert.ToBase64String(hashString);
            }
            return null;
        }

        internal string BuildProducts()
        {
            return null;
        }

        [JsonProperty("pageInstanceId", NullValueHandling = NullValueHandling.Ignore)]
        public string PageInstanceId { get; set; }

        [JsonProperty("page", NullValueHandling = NullValueHandling.Ignore)]
        public Page Page { get; set; }

        [JsonProperty("products", NullValueHandling = NullValueHandling.Ignore)]
        public string Products { get; set; }

        [JsonProperty("event", NullValueHandling = NullValueHandling.Ignore)]
        public Event Event { get; set; }

        [JsonProperty("user", NullValueHandling = NullValueHandling.Ignore)]
        public User User { get; set; }

        [JsonProperty("vendor", NullValueHandling = NullValueHandling.Ignore)]
        public Vendor Vendor { get; set; }

        [JsonProperty("component", NullValueHandling = NullValueHandling.Ignore)]
        public Component Component { get; set; }

        public static ContextData FromJson(string json) => JsonConvert.DeserializeObject<ContextData>(json, Telriria.AdobeAnalytics.Converter.Settings);

        private static HashAlgorithm hash = SHA256.Create();
    }

}
