/*
 * Describes one versioned file and supplies two read-only Json.NET converters to parse it.
 * VersionDescriptorDictConverter turns a JSON array of descriptors into a dictionary and fills
 * each DBKey from Key and Type with GetVersionKey, the same function VersionProvider uses for
 * lookups, so stored keys and lookup keys match. LastModifiedConverter accepts the timestamp as a
 * number or a numeric string. Both converters throw when asked to write.
 */
namespace SettingsProvidersLib.Models
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class VersionDescriptor
    {
        /// <summary>
        /// File Name
        /// - imagesDB_000001_mdpi
        /// - settings_000001
        /// - labels_en-EN_000001
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Format: {File Name}_{Type}
        /// - imagesDB_000001_mdpi_image
        /// - settings_000001_json
        /// - labels_en-EN_000001_default
        /// </summary>
        public string DBKey { get; set; }

        public Typology Type { get; set; }

        [JsonConverter(typeof(LastModifiedConverter))]
        public long LastModified { get; set; }

        public string Lang { get; set; }

        public string ImageUrl { get; set; }

        public VersionDescriptor()
        {

        }
    }

    public class VersionDescriptorDictConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            Dictionary<string, VersionDescriptor> descDict = new Dictionary<string, VersionDescriptor>();

            // Any token other than an array yields an empty dictionary.
            if (reader.TokenType == JsonToken.StartArray)
            {
                try
                {
                    var src = new JArray(JArray.Load(reader));
                    foreach (var item in src.Children())
                    {
                        var descriptor = item.ToObject<VersionDescriptor>();
                        // Any DBKey from the JSON is overwritten, and a later entry with the same
                        // DBKey replaces an earlier one.
                        descriptor.DBKey = GetVersionKey(descriptor.Key, descriptor.Type);
                        descDict[descriptor.DBKey] = descriptor;
                    }
                }
                catch(Exception exc)
                {
                    // A failure partway through keeps the entries added so far; the error is
                    // printed to the console, not rethrown.
                    Console.WriteLine(exc);
                }

            }

            return descDict;
        }

        /// <summary>
        /// Returning false keeps the converter out of general use; it is applied through the
        /// JsonConverter attribute, which Json.NET honours without calling CanConvert.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return false;
        }

        public static string GetVersionKey(string VersionDecriptionName, Typology VersionDescriptorType, string VersionDescriptorLanguage = null)
        {
            // Example: "settings_000001.json" with Typology.Json gives "settings_000001" plus
            // "_json", i.e. "settings_000001_json".
            string VersionNameWithoutExtension = Path.GetFileNameWithoutExtension(VersionDecriptionName);
            string VersionType = VersionDescriptorType.ToString().ToLower();
            return $"{VersionNameWithoutExtension}_{VersionType}";
        }
    }


    public class LastModifiedConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return false;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            long lastModified = 0;
            try
            {
                JToken readValue = JToken.Load(reader);
                // An integer token is taken as is and a string goes through Convert.ToInt64, e.g.
                // "12345" becomes 12345; any other token, or a non-numeric string, leaves 0, and a
                // failure is printed.
                if (reader.TokenType == JsonToken.Integer)
                {
                    lastModified = Convert.ToInt64(readValue.ToObject<long>());
                }
                else if (reader.TokenType == JsonToken.String)
                {
                    lastModified = Convert.ToInt64(readValue.ToObject<string>());
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
            }
            return lastModified;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
