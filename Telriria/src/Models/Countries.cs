/*
 * JSON models for a country catalogue, where CountriesDescriptor is the root object holding the
 * countries array. Newtonsoft maps each property to the key named in its JsonProperty attribute.
 * Each Country nests an optional Image and its own list of Languages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace Telriria.Models
{
    [Serializable()]
    public class Image
    {
        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("image_name")]
        public string Image_name { get; set; }
    }

    [Serializable()]
    public class Language
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("default")]
        public bool Default { get; set; }
    }

    [Serializable()]
    public class Country
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("image")]
        public Image Image { get; set; }

        [JsonProperty("languages")]
        public List<Language> Languages { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("region")]
        public string Region { get; set; }

        /// <summary>
        /// Set from the "default" key; a missing key leaves the bool at false.
        /// </summary>
        [JsonProperty("default")]
        public bool Default { get; set; }
    }

    [Serializable()]
    public class CountriesDescriptor
    {
        [JsonProperty("countries")]
        public List<Country> Countries { get; set; }
    }

}
