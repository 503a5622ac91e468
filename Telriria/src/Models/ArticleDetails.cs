/*
 * Maps one article's JSON onto properties and derives display values from them on every read.
 * Image URLs are built by prefixing the cms host from App.UrlFactory to the escaped image path.
 * The date string is parsed into a DateTime. ListImageURL chooses the overview image first, then
 * the detail image, then an empty string.
 */
using GalaSoft.MvvmLight.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Telriria.Models
{
    [Serializable]
    public class ArticleDetails
    {


        #region JSON file

        [JsonProperty("contentId")]
        public string Id { get; set; }

        [JsonProperty("category")]
        public string Category { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("date")]
        public string DateString { get; set; }

        [JsonProperty("detailImage")]
        public string DetailImage { get; set; }

        [JsonProperty("overviewImage")]
        public string OverviewImage { get; set; }

        [JsonProperty("videoURL")]
        public string VideoUrl { get; set; }

        [JsonProperty("author")]
        public string Author { get; set; }

        [JsonProperty("order")]
        public string Order { get; set; }

        [JsonProperty("params")]
        public IDictionary<string, string> Params { get; set; }

        [JsonProperty("content")]
        public string Content { get; set; }

        [JsonProperty("sharingUrl")]
        public string SharingUrl { get; set; }

        [JsonProperty("tags")]
        public List<string> Tags { get; set; }

        [JsonIgnore]
        public string ListImageURL
        {
            get
            {
                // A set image always yields a non-empty URL. An empty result therefore means both
                // images were missing, and callers get "" rather than null.
                if (!string.IsNullOrEmpty(OverviewImageUrl)) return OverviewImageUrl;
                if (!string.IsNullOrEmpty(DetailImageUrl)) return DetailImageUrl;
                return "";
            }
        }

        [JsonIgnore]
        public string DetailImageUrl
        {
            get
            {
                if (!string.IsNullOrEmpty(DetailImage))
                    return App.UrlFactory.GetHost("cms") + Uri.EscapeUriString(DetailImage);
                return null;
            }
        }

        [JsonIgnore]
        private string OverviewImageUrl
        {
            get
            {
                if (!string.IsNullOrEmpty(OverviewImage))
                    return App.UrlFactory.GetHost("cms") + Uri.EscapeUriString(OverviewImage);
                return null;
            }
        }

        [JsonIgnore]
        public DateTime? Date
        {
            get
            {
                // The string must carry milliseconds and a colon-separated offset exactly as the
                // pattern states. Any other shape makes ParseExact throw FormatException from this
                // getter instead of returning null.
                if (!string.IsNullOrEmpty(DateString)) return DateTime.ParseExact(DateString, "yyyy-MM-ddTHH:mm:ss.fffzzz", CultureInfo.InvariantCulture);
                return null;
            }
        }



        #endregion
    }
}
