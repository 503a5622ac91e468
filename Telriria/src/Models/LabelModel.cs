/*
 * Deserializes the "labels" JSON object into a dictionary from label key to text.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Telriria.Models
{
    public class LabelModel
    {
        [JsonProperty(Required = Required.Default, PropertyName = "labels")]
        public Dictionary<string, string> Labels { get; set; }
    }
}
