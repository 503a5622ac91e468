using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Telriria.AdobeAnalytics
{
    public partial class ContextData
    {
        /// <summary>
        /// Adds every leaf of the nested dictionary to the one-level dictionary under its path,
        /// the keys joined with '.': {"page": {"pageInfo": {"pageId": 3}}} gives "page.pageInfo.pageId" = "3".
        /// </summary>
        private void PopulateDictionary(Dictionary<string, Java.Lang.Object> oneLevelDictionary, IDictionary<string, object> dict, string prefix)
        {
            foreach (var pair in dict)
            {
                var key = prefix + pair.Key;
                switch (pair.Value)
                {
                    case JObject nested:
                        PopulateDictionary(oneLevelDictionary, nested.ToObject<Dictionary<string, object>>(), key + ".");
                        break;
                    case IDictionary<string, object> nested:
                        PopulateDictionary(oneLevelDictionary, nested, key + ".");
                        break;
                    case null:
                        break;
                    default:
                        oneLevelDictionary[key] = pair.Value.ToString();
                        break;
                }
            }
        }
    }
}
