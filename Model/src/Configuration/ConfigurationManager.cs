/*
 * Keeps the app's current ConfigurationData. It starts from a value saved under a fixed settings
 * key or, if none loads, from a fallback built in the constructor. LoadAsync takes JSON, fills
 * blank or missing fields from the current configuration, and assigns the merged result through
 * the Configuration setter, which raises ConfigurationChanged. It saves the result only when it is
 * marked persistent. Load errors in both paths are swallowed, so the previous configuration stays
 * in place. The persistence manager is fetched once in the constructor and reused for saving.
 */
using System;
using System.Threading.Tasks;
using Common;
using Newtonsoft.Json;
using Persistence;

namespace Model.Configuration
{
    public class ConfigurationManager : IManager
    {
        private const string DataSettingsName = "Model.Configuration.ConfigurationManager.Data";

        private const string DebugPrefix = "#### ConfigurationManager: ";

        private readonly ConfigurationData FallBackConfiguration;

        private ConfigurationData? configuration;

        private readonly IPersistenceManager persistenceMgr;

        public event EventHandler ConfigurationChanged;

        private void OnConfigurationChanged()
        {
            ConfigurationChanged.Raise(this);
        }

        /// <summary>
        /// Blocks on the singleton lookup through Result, then tries the saved settings. If nothing
        /// valid was saved, configuration is still null, so the fallback fills it and the getter's
        /// .Value always has a value after construction.
        /// </summary>
        public ConfigurationManager(string cloudUrl)
        {
            // If configuration.cs is in Core Portable we cannot have the platspecific URL so the fallback is a parameter to the constructor
            this.FallBackConfiguration = new ConfigurationData { CloudUrl = cloudUrl, AdlSendInterval = 60 * 24 * 7, NudgingSpeedFactor = 1.0, IsTestViewEnabled = false };

            this.persistenceMgr = Singleton.Get<IPersistenceManager>().Result;

            this.LoadSavedConfiguration(this.persistenceMgr);

            if (!this.configuration.HasValue)
            {
                this.configuration = this.FallBackConfiguration;
            }
        }

        private void LoadSavedConfiguration(IPersistenceManager mgr)
        {
            string data = mgr.GetUserSettingAsString(DataSettingsName);

            if (!string.IsNullOrEmpty(data))
            {
                try
                {
                    this.configuration = JsonConvert.DeserializeObject<ConfigurationData>(data);
                }
                catch (Exception)
                {
                    // Nothing to do, drop it;
                }
            }
        }

        public ConfigurationData Configuration
        {
            get
            {
                return this.configuration.Value;
            }

            // Every assignment raises ConfigurationChanged, even when the value is unchanged.
            // Because ConfigurationData is a struct, the getter returns a copy, so callers change
            // settings by assigning a whole new value here.
            set
            {
                this.configuration = value;
                this.OnConfigurationChanged();
            }
        }

        public async Task LoadAsync(string data)
        {
            try
            {
                // Only CloudUrl, AdlSendInterval, NudgingSpeedFactor and IsTestViewEnabled are
                // merged; ExternAppUrl and PersistentConfiguration are taken from the input as
                // they are.
                var tmpConfig = JsonConvert.DeserializeObject<ConfigurationData>(data);

                if (string.IsNullOrWhiteSpace(tmpConfig.CloudUrl))
                {
                    tmpConfig.CloudUrl = this.Configuration.CloudUrl;
                }

                // Also catches an absent field, which deserializes to 0. For example, an input
                // AdlSendInterval of 0 with a current value of 10080 keeps 10080.
                if (tmpConfig.AdlSendInterval < 1)
                {
                    tmpConfig.AdlSendInterval = this.Configuration.AdlSendInterval;
                }

                // Keep the existing value
                if (tmpConfig.NudgingSpeedFactor == null)
                {
                    tmpConfig.NudgingSpeedFactor = this.Configuration.NudgingSpeedFactor;
                }

                // Keep the existing value
                if (tmpConfig.IsTestViewEnabled == null)
                {
                    tmpConfig.IsTestViewEnabled = this.Configuration.IsTestViewEnabled;
                }

                // The merging above reads the old values through Configuration, so it must finish
                // before this assignment. If saving below then throws, the new value stays applied
                // but unsaved.
                this.Configuration = tmpConfig;

                // If it is a persistent configuration save it to persistence.
                // If fields are null, it will be set to the current value, see above.
                if (tmpConfig.PersistentConfiguration)
                {
                    this.persistenceMgr.SetUserSetting(DataSettingsName, JsonConvert.SerializeObject(tmpConfig)); // Indent false
                }
            }
            catch (Exception)
            {
                // Nothing to do, drop it. Defaults are loaded if error occured.
            }
        }

        public void OnManagerSystemShutdown()
        {
        }

        public void OnManagerSystemReady()
        {
        }
    }

    public struct ConfigurationData
    {
        public string ExternAppUrl;

        public String CloudUrl;

        public long AdlSendInterval;

        public double? NudgingSpeedFactor { get; set; }

        public bool? IsTestViewEnabled;

        public bool PersistentConfiguration;

        public override string ToString()
        {
            return String.Format("[ConfigurationData: {0}]", JsonConvert.SerializeObject(this));
        }
    }
}
