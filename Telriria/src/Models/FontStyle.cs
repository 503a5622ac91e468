/*
 * Describes one named font style loaded from a JSON file and turns it into an inline CSS block for
 * HTML text. LoadStyles reads the file for the current region and country and deserializes it into
 * a dictionary keyed by style name. HtmlStyle then renders one entry's font name and size together
 * with a caller-supplied color.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Newtonsoft.Json;

namespace Telriria.Models
{
    public class FontStyle
    {
        public Typeface GetTypeFace()
        {
            return null;
        }

        /// <summary>
        /// Load the font-styles dictionary file
        /// </summary>
        public static Dictionary<string, FontStyle> LoadStyles()
        {
            // The path nests the country base path under the region base path, so the file read
            // depends on both.
            var jsonPath = App.RegionCrossBasePath + "/" + App.CountryCrossBasePath + "/fonts/FontStyles.json";
            var jsonString = new FileProviderLib.FileProvider(null).Load(jsonPath);
            return JsonConvert.DeserializeObject<Dictionary<string, FontStyle>>(jsonString);
        }

        /// <summary>
        /// The JsonProperty attributes map the file's hyphenated keys onto these properties.
        /// </summary>
        [JsonProperty("post-script-name")]
        public string PostScriptName { get; set; }
        [JsonProperty("font-weight")]
        public string FontWeight { get; set; }
        [JsonProperty("font-size")]
        public long FontSize { get; set; }
        [JsonProperty("font-path")]
        public string FontPath { get; set; }
        [JsonProperty("default")]
        public bool Default { get; set; }

        /// <summary>
        /// With PostScriptName "Sans", FontSize 16, color "red" and the default arguments, this
        /// returns &lt;style&gt;body{font-family: 'Sans'; font-size:16px; color:
        /// red;}&lt;/style&gt;.
        /// </summary>
        public string HtmlStyle(string color, string cssId = "body", string alignment = null)
        {
            string textAlign = "";
            // text-align is added only for a non-empty alignment, so null or "" leaves the rule
            // out; "center" appends " text-align:center;".
            if (!string.IsNullOrEmpty(alignment)){
                textAlign = " text-align:" + alignment + ";";
            }

            return "<style>" + cssId + "{font-family: '" + PostScriptName + "'; font-size:" + FontSize + "px; color: " + color + ";"+ textAlign +"}</style>";
        }
    }
}
