/*
 * Wraps the "categories" array of the JSON shown below into a list of ArticleCategory objects
 * through Newtonsoft.Json. Each entry also carries a params object with colour codes.
 * ArticleCategory maps only id and title, so Newtonsoft.Json drops those values during
 * deserialization.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Telriria.Models
{
    [Serializable]
    public class ArticleFilterList
    {
        #region JSON file
        /* 
            "categories":[
                    {"id":"curiosita","title":"label1","params":{"color_code":"#d4d4d4", "text_color_code": "#898989"}},
                    {"id":"benessere","title":"label1","params":{"color_code":"#d4d4d4", "text_color_code": "#898989"}},
                    {"id":"apparecchi_acustici","title":"2label1","params":{"color_code":"#d4d4d4", "text_color_code": "#898989"}},
                    {"id":"ultime_novita","title":"label1","params":{"color_code":"#d4d4d4", "text_color_code": "#898989"}},
                    {"id":"ecommerce","title":"label1","params":{"color_code":"#d4d4d4", "text_color_code": "#898989"}}
                ]
         */

        [JsonProperty("categories")]
        public List<ArticleCategory> ArticleCategories { get; set; }
        #endregion

    }
}
