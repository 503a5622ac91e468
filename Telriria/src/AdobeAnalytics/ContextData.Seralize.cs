/*
 * Serializes a ContextData object to JSON through an extension method that uses one shared
 * Newtonsoft settings object. The settings ignore $-prefixed metadata properties, leave date-like
 * strings unparsed and write DateTime values as ISO text, assuming universal time.
 */
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Telriria.AdobeAnalytics
{
    public static class Serialize
    {
        public static string ToJson(this ContextData self) => JsonConvert.SerializeObject(self, Telriria.AdobeAnalytics.Converter.Settings);
    }

    internal static class Converter
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            },
        };
    }
}
