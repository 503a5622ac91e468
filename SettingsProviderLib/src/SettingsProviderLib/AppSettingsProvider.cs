namespace SettingsProviderLib
{
    using System.Collections.Generic;
    using System.Globalization;
    using Newtonsoft.Json;
    using FileProviderLib;
    using Models;

    /// <summary>
    /// Class AppSettings
    /// </summary>
    public class AppSettingsProvider : BaseLocalizedProvider<AppSettingsCollection>
    {
        private static readonly string SETTINGS_FILE_NAME = "settings.json";
        private static readonly string SETTINGS_FOLDER_NAME = "settings";

        public AppSettingsProvider(CultureInfo defaultCultureInfo) : 
            base(SETTINGS_FOLDER_NAME, SETTINGS_FILE_NAME, defaultCultureInfo)
        {
        }

        /// <summary>
        /// Get settings by key
        /// </summary>
        /// <param name="settingsCollectionKey">Settings Collection Key</param>
        /// <returns>Dict - Collection of settings key-value</returns>
        public Dictionary<string, string> Get(string settingsCollectionKey)
        {
            // Throws KeyNotFoundException when the collection key is absent, unlike the label
            // lookup, which falls back.
            return Model.Settings[settingsCollectionKey];
        }

        /// <summary>
        /// Get the definition value of specific settings - inside the json
        /// Example: PaymentConfiguration -> EnableDebugLoggingMode -> "true"
        /// </summary>
        /// <param name="settingsCollectionKey">Get the value from a file Setting - PaymentConfiguration</param>
        /// <param name="settingsKey">Settings Key - EnableDebugLoggingMode</param>
        /// <returns>Settings value of specific key</returns>
        public string Get(string settingsCollectionKey, string settingsKey)
        {
            Dictionary<string, string> Collection = Get(settingsCollectionKey);
            // Also throws when the setting key is missing from an existing collection.
            return Collection[settingsKey];
        }

        /// <summary>
        /// Saves only when the downloaded Version is strictly greater; an equal version keeps the
        /// local file.
        /// </summary>
        protected override bool ShouldSave(AppSettingsCollection modelNew, AppSettingsCollection modelOld)
        {
            return modelNew.Version > modelOld.Version;
        }
    }
}
