using System;
using Newtonsoft.Json;

namespace Telriria.JsonConverters
{
    /// <summary>
    /// Reads a flag that the backend sends as a boolean, a number (0 is false) or a string
    /// ("true"/"false", "1"/"0", "Y"/"N"); null reads as false. Writes a plain boolean.
    /// </summary>
    public class BooleanJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(bool);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.Boolean:
                    return (bool)reader.Value;
                case JsonToken.Integer:
                    return Convert.ToInt64(reader.Value) != 0;
                case JsonToken.String:
                    var text = ((string)reader.Value).Trim().ToLowerInvariant();
                    return text == "true" || text == "1" || text == "y" || text == "yes";
                case JsonToken.Null:
                    return false;
                default:
                    throw new JsonSerializationException($"Unexpected token {reader.TokenType} for a boolean");
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue((bool)value);
        }
    }
}
