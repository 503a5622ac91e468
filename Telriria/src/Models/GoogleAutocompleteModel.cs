/*
 * Plain data classes that mirror the JSON of a place autocomplete response: a status, an optional
 * error message and a list of predictions. Each prediction carries a description and a place
 * identifier.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Telriria.Models
{
    public class GoogleAutocompleteModel
    {
        [JsonProperty("error_message")]
        public string Error_message { get; set; }
        [JsonProperty("status")]
        public string Status { get; set; }
        [JsonProperty("predictions")]
        public List<Prediction> Predictions { get; set; }
    }

    public class Prediction
    {
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("place_id")]
        public string Place_id { get; set; }
    }
}
