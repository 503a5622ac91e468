using Newtonsoft.Json;

namespace CyveZo.XPlatform.Helpers
{
    /// <summary>
    /// JSON reading and writing for the cloud models.
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// Null or blank text gives the type's default.
        /// </summary>
        public static T Deserialize<T>(string json)
        {
            return string.IsNullOrWhiteSpace(json) ? default(T) : JsonConvert.DeserializeObject<T>(json);
        }

        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }

    public static class JsonExtensions
    {
        public static string ToJson(this object value)
        {
            return Serializer.Serialize(value);
        }
    }
}
