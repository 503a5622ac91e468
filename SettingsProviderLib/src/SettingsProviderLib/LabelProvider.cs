/*
 * Looks up localized UI labels from labels.json and falls back to the key itself; a stored file is
 * replaced only by one with a higher version or with version -1.
 */
using FileProviderLib;
using Newtonsoft.Json;
using SettingsProviderLib.Models;
using System.Globalization;

namespace SettingsProviderLib
{
    public class LabelProvider : BaseLocalizedProvider<LabelCollection>
    {
        private static readonly string LABELS_FILE_NAME = "labels.json";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="folderName">Name of the folder</param>
        public LabelProvider(string folderName, CultureInfo defaultCultureInfo) : base(folderName, LABELS_FILE_NAME, defaultCultureInfo)
        {

        }

        /// <summary>
        /// Get label by string key
        /// </summary>
        /// <param name="stringKey"></param>
        /// <returns></returns>
        public string Get(string stringKey)
        {
            // A missing model, label table or key yields the key, e.g. Get("btn_ok") returns
            // "btn_ok" when no such label exists.
            if(Model != null && Model.Labels != null && Model.Labels.ContainsKey(stringKey))
                return Model.Labels[stringKey];
            return stringKey;
        }

        protected override bool ShouldSave(LabelCollection modelNew, LabelCollection modelOld)
        {
            return (modelNew.Version == -1 || modelNew.Version > modelOld.Version);
        }
    }
}
