/*
 * Deserialization target for one page of articles read from JSON: offset, page size and total
 * describe the page, and the items hold the article details. No key is required, so a missing key
 * leaves the default value.
 */
using System;
using Telriria.Helpers;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Telriria.Models
{
    [Serializable]
    public class ArticleList
    {
        [JsonProperty(Required = Required.Default, PropertyName = "offset")]
        public int Offset { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "itemsPerPage")]
        public int ItemsPerPage { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "total")]
        public int Total { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "items")]
        public List<ArticleDetails> ArticleItems { get; set; }
    }
}
