/*
 * JSON shapes for a paged FAQ list: FaqList carries the paging counts and its items, and each
 * FaqItem pairs a question and answer with an optional call-to-action Link. The JSON keys differ
 * from the property names, so "title" fills Question and "content" fills Answer.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Telriria.Models
{
    public class FaqList
    {
        [JsonProperty(Required = Required.Default, PropertyName = "offset")]
        public int Offset { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "itemsPerPage")]
        public int ItemsPerPage { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "total")]
        public int Total { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "items")]
        public List<FaqItem> Faqs { get; set; }
        /// <summary>
        /// Order belongs to the list as a whole, beside the paging fields, and is not set on each
        /// item.
        /// </summary>
        [JsonProperty(Required = Required.Default, PropertyName = "order")]
        public int Order { get; set; }
    }

    [Serializable]
    public class FaqItem
    {
        [JsonProperty(Required = Required.Default, PropertyName = "title")]
        public string Question { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "content")]
        public string Answer { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "cta")]
        public Link Link { get; set; }

    }

    public class Link
    {
        [JsonProperty(Required = Required.Default, PropertyName = "destination")]
        public String Destination { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "type")]
        public String Type { get; set; }
        /// <summary>
        /// Params is a list of key-value pairs rather than a dictionary, so a repeated key is kept
        /// instead of rejected.
        /// </summary>
        [JsonProperty(Required = Required.Default, PropertyName = "params")]
        public List<KeyValuePair<String,String>> Params { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "label")]
        public String Label { get; set; }
        /// <summary>
        /// Order is a string here, unlike the integer Order on FaqList.
        /// </summary>
        [JsonProperty(Required = Required.Default, PropertyName = "order")]
        public String Order { get; set; }
    }
}
