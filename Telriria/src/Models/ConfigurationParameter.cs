/*
 * Name and value pair read from JSON, both kept as strings; neither key is required, so a missing
 * one leaves its property null.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Telriria.Models
{
    [Serializable]
    public class ConfigurationParameter
    {
        [JsonProperty(Required = Required.Default, PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "value")]
        public string Value { get; set; }
    }
}
