/*
 * Holds one article category, an id and a title, mapped from JSON by Newtonsoft.Json.
 */
using Newtonsoft.Json;
using Org.Json;
using System;

namespace Telriria.Models
{
    [Serializable]
    public class ArticleCategory
    {
        #region JSON file

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        #endregion

    }
}
