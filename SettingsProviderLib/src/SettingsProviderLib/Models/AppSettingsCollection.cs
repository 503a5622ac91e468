/*
 * Model for the settings JSON: a version, a language, and named groups of string settings read
 * from "all_settings".
 */
namespace SettingsProviderLib.Models
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    public class AppSettingsCollection
    {
        public int Version { get; set; }

        public string Language { get; set; }

        [JsonProperty("all_settings")]
        public Dictionary<string, Dictionary<string, string>> Settings { get; set; }
    }
}
