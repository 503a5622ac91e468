/*
 * JSON shapes for teasers: Teasers holds the list under "data", each TeaserModel carries its
 * texts, images, type and call-to-action entries, and CtaTeaser describes one action. Duration,
 * rating and the other values stay strings as delivered. BackgroundImageURL joins the CMS host
 * with the relative image path, and PlaceholderBackground returns a fixed resource name.
 */
using System;
using Android.Content;
using Telriria.Helpers;
using Telriria.Providers;
using Telriria.Providers.FileVersioning;
using Android.OS;
using Java.Lang;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Telriria.Models
{
    public class Teasers
    {
        [JsonProperty(Required = Required.Default, PropertyName = "data")]
        public List<TeaserModel> TeaserList { get; set; }
    }

    [Serializable]
    public class TeaserModel
    {
        [JsonProperty(Required = Required.Default, PropertyName = "teaserName")]
        public string TeaserName { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "teaserCode")]
        public string TeaserCode { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "duration")]
        public string Duration { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "backgroundImage")]
        public string BackgroundImage { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "icon")]
        public string Icon { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "type")]
        public string Type { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "title")]
        public string Title { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "subTitle")]
        public string Subtitle { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "content")]
        public string Content { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "cta")]
        public List<CtaTeaser> cta { get; set; }
        /// <summary>
        /// Has no JsonProperty, so Newtonsoft maps it by its own name, WatchedChildTeasers.
        /// </summary>
        public List<TeaserModel> WatchedChildTeasers { get; set; }
        [JsonIgnore()]
        public string BackgroundImageURL {
            get {
                // A null or empty path gives null. Otherwise the path is appended to the host as
                // it is, with no separator and no escaping, unlike Tip.ImageUrl, which escapes it.
                if (BackgroundImage != null && !"".Equals(BackgroundImage))
                {
                    return App.UrlFactory.GetHost("cms") + BackgroundImage;
                }
                else
                {
                    return null;
                }

            }
        }

        [JsonIgnore()]
        public string PlaceholderBackground {
            get {
                // Always returns the same resource name, whatever the teaser holds.
                return "companion_background_welcome";
            }
        }
    }

    /// <summary>
    /// Derives from Java.Lang.Object, so instances can be passed where Android APIs expect a Java
    /// object.
    /// </summary>
    public class CtaTeaser : Java.Lang.Object
    {
        [JsonProperty(Required = Required.Default, PropertyName = "style")]
        public string Style { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "title")]
        public string Title { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "icon")]
        public string Icon { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "iconSelected")]
        public string IconSelected { get; set; }
        /// <summary>
        /// Rating is kept as a string and is not parsed into a number.
        /// </summary>
        [JsonProperty(Required = Required.Default, PropertyName = "rating")]
        public string Rating { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "destination")]
        public string Destination { get; set; }
        [JsonProperty(Required = Required.Default, PropertyName = "type")]
        public string Type { get; set; }

    }
}
