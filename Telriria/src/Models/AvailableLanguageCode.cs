/*
 * Maps the JSON "availableLangs" array onto a string array of language codes.
 */
using System.Net.Http;
using Telriria.Models;
using Newtonsoft.Json;

namespace Telriria.Models
{
    public class AvailableLanguageCode
    {
        [JsonProperty(PropertyName = "availableLangs")]
        public string[] AvailableLangs { get; set; }
    }
}
