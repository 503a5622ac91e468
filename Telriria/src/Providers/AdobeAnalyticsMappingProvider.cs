/*
 * Serves the analytics state mapping from ADBMapping.json in the region-cross, country-cross
 * ADBMobile folder, keyed by id, through one lazily created shared instance.
 */
namespace Telriria.Providers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Telriria.Helpers;
    using Telriria.NavigationModel;
    using SettingsProviderLib;

    public class AdobeAnalyticsMappingProvider : BaseNotLocalizedProvider<Dictionary<string, StateLookup>>
    {
        public static AdobeAnalyticsMappingProvider Instance { get { return lazy.Value; } }

        static readonly Lazy<AdobeAnalyticsMappingProvider> lazy = new Lazy<AdobeAnalyticsMappingProvider>(()=> {
            return new AdobeAnalyticsMappingProvider(new CultureInfo("en-US"));
        });

        /// <summary>
        /// Built once when the type is initialized, so it captures whatever App's base paths hold
        /// at that moment.
        /// </summary>
        static readonly string MAPPING_FOLDER_NAME = App.RegionCrossBasePath + '/' + App.CountryCrossBasePath + '/' + "ADBMobile";
        static readonly string MAPPING_FILE_NAME = "ADBMapping.json";

        public AdobeAnalyticsMappingProvider(CultureInfo defaultCultureInfo = null) :
            base(MAPPING_FOLDER_NAME, MAPPING_FILE_NAME)
        {
        }

        public StateLookup LookupState(string id)
        {
            // The null check is needed because Dictionary.ContainsKey throws on a null key; a null
            // or unknown id is logged and yields null.
            if (id != null && this.Model.ContainsKey(id))
            {
                return this.Model[id];
            }
            this.Log("[AdobeAnalytics] - Mapping does not contain an entry for " + id);
            return null;
        }
    }
}
