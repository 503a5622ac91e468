/*
 * Deserializes the tour JSON shown below through Newtonsoft.Json into a list of tour pages. Each
 * page has an image, title, content, analytics tag and velocity. Title and content keep the raw
 * JSON value in backing fields. Every read passes that value through App.LabelProvider.Get, so the
 * JSON holds label keys rather than display text.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Telriria.Models
{
    [Serializable]
    public class AppTourModel
    {
        #region JSON file
        /*
            {
            "tourList": [
                {
                    "title": "prova_1",
                    "image": "stethoscope_and_phone.jpg",
                    "content": "contenuto"
                }]
            }
         */

        [JsonProperty("tourList")]
        public List<AppTourDetailModel> List { get; set; }
        #endregion
    }
    [Serializable]
    public class AppTourDetailModel
    {
        [JsonProperty("image")]
        public string Icon { get; set; }
        [JsonIgnore]
        public string _Title;
        [JsonProperty("title")]
        public string Title { get { return App.LabelProvider.Get(_Title); } set { _Title = value; } }
        [JsonProperty("analyticsTag")]
        public string AnalyticsTag { get; set; }
        [JsonProperty("velocity")]
        public double Velocity { get; set; }
        [JsonIgnore]
        public string _Description;
        [JsonProperty("content")]
        public string Description { get { return App.LabelProvider.Get(_Description); } set { _Description = value; } }
    }
}
