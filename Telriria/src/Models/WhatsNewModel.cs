/*
 * One entry of the what's-new dialog read from JSON; like Tip, it implements IDialogModel and
 * carries order, texts, an image and a label.
 */
using System;
using Telriria.Helpers;
using Newtonsoft.Json;

namespace Telriria.Models
{
    [Serializable]
    public class WhatsNewModel: IDialogModel
    {
        /// <summary>
        /// Nullable, so a missing or null "order" leaves null instead of 0.
        /// </summary>
        [JsonProperty(PropertyName = "order", NullValueHandling = NullValueHandling.Ignore)]
        public long? Order { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "subContent")]
        public string SubDescription { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "image")]
        public string Image { get; set; }
        public string ImageUrl {
            get
            {
                string url = null;
                if (!String.IsNullOrEmpty(Image))
                {
                    // Builds the address the same way as Tip.ImageUrl: the escaped path after the
                    // CMS host, or null for a null or empty Image.
                    url = App.UrlFactory.GetHost("cms") + Uri.EscapeUriString(Image);
                }
                return url;
            }
        }
        [JsonProperty(Required = Required.Default, PropertyName = "title")]
        public string Title { get; set; }
        /// <summary>
        /// The type is read from "typeImage", not from "type" as in Tip.
        /// </summary>
        [JsonProperty(PropertyName = "typeImage", NullValueHandling = NullValueHandling.Ignore)]
        public TipType Type { get; set; }
        [JsonProperty(PropertyName = "content")]
        public string Description { get; set; }
        [JsonProperty(PropertyName = "label", NullValueHandling = NullValueHandling.Ignore)]
        public string Label { get; set; }
        public Cta Cta
        {
            // Each read builds a new Cta that holds only Label; the setter ignores its value, so
            // assigning a Cta changes nothing.
            get { return new Cta() { Label = Label }; }
            set { }
        }
    }
}
