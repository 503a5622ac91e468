/*
 * JSON shapes for tips: TipsModel holds groups under "data", and each group has an info id, a
 * stated tip count and its tips. A Tip implements IDialogModel and carries an image path, texts,
 * an analytics tag, parameters and one Cta. ImageUrl builds the full image address from the CMS
 * host.
 */
using System;
using Telriria.Helpers;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Telriria.Models
{

    [Serializable]
    public class TipsModel
    {
        [JsonProperty(Required = Required.Default, PropertyName = "data")]
        public List<Group> GroupList { get; set; }
    }

    [Serializable]
    public class Group
    {
        [JsonProperty(Required = Required.Default, PropertyName = "infoId")]
        public string InfoId { get; set; }
        /// <summary>
        /// NumberOfTips is kept as delivered and is not compared with the number of items in
        /// TipsList.
        /// </summary>
        [JsonProperty(Required = Required.Default, PropertyName = "numberOfTips")]
        public int NumberOfTips { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "tips")]
        public List<Tip> TipsList { get; set; }
    }

    [Serializable]
    public class Tip : IDialogModel
    {
        /// <summary>
        /// A null "type" in the JSON is skipped, leaving Type at its default value.
        /// </summary>
        [JsonProperty(PropertyName = "type", NullValueHandling = NullValueHandling.Ignore)]
        public TipType Type { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "image")]
        public string Image { get; set; }
        public string ImageUrl {
            get {
                string url = null;
                // The path is escaped with Uri.EscapeUriString before it is appended, so a space
                // becomes %20; a null or empty Image gives a null URL.
                if (!String.IsNullOrEmpty(Image)) {
                    url = App.UrlFactory.GetHost("cms") + Uri.EscapeUriString(Image);
                }
                return url;
            }
        }
        [JsonProperty(Required = Required.Default, PropertyName = "order")]
        public string Order { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "title")]
        public string Title { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "analyticsTag")]
        public string AnalyticsTag { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "content")]
        public string Description { get; set; }
        /// <summary>
        /// Read from the "sub_content" key with an underscore, unlike "subContent" in
        /// WhatsNewModel.
        /// </summary>
        [JsonProperty(Required = Required.Default, PropertyName = "sub_content")]
        public string SubDescription { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "params")]
        public List<KeyValuePair<String, String>> Params { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "cta")]
        public Cta Cta { get; set; }
    }

    /// <summary>
    /// Same shape as Link in the FAQ model: destination, type, parameters, label and order.
    /// </summary>
    [Serializable]
    public class Cta
    {
        [JsonProperty(Required = Required.Default, PropertyName = "destination")]
        public String Destination { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "type")]
        public String Type { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "params")]
        public List<KeyValuePair<String, String>> Params { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "label")]
        public String Label { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "order")]
        public String Order { get; set; }
    }
}
