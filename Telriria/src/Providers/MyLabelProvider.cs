/*
 * Supplies labels from labels.json, stored per region and country and localized by language.
 */
namespace Telriria.Providers
{
    using Newtonsoft.Json;
    using Telriria.Providers.Base;
    using SettingsProviderLib.Models;

    public class MyLabelProvider : MyBaseProvider<LabelCollection>, IDynamicFileProvider
    {
        static readonly string LABELS_FOLDER_NAME = "labels";
        static readonly string LABELS_FILE_NAME = "labels.json";
        static readonly bool LOCALIZED = true;

        public MyLabelProvider() : 
            base(new ProviderConfig(RegionType.RegionDependent, CountryType.CountryDependent, LOCALIZED), LABELS_FOLDER_NAME, LABELS_FILE_NAME)
        {
        }

        /// <summary>
        /// Returns the key itself when the model, its label table or the entry is missing, so an
        /// untranslated key shows up as its own text.
        /// </summary>
        public string Get(string stringKey)
        {
            if(this.Model != null && this.Model.Labels != null && this.Model.Labels.ContainsKey(stringKey))
            {
                return this.Model.Labels[stringKey];
            }
            else
            {
                return stringKey;
            }
        }
    }
}
