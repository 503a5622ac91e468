/*
 * Keeps a per-application table that maps language codes to EnumLanguage values, and uses it to
 * move between Android locales and the app's language setting. GetSupportedLanguages fills the
 * table from AppData.ApplicationName and ApplicationBrand, and the constructor runs it once.
 * InitLanguage, UpdateLanguage, GetLanguage and GetLanguageCode then read that table. InitLanguage
 * and UpdateLanguage both write the chosen locale into the application context's Configuration and
 * store the language on the configuration manager, which is the state the two paths share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Logger;
using Foundation.Core.BusinessLayer.Manager;

namespace Foundation.Droid.ApplicationLayer.Manager
{
    public class LocalizationManager : ILocalizationManager
    {
        #region Properties And Variables

        /// <summary>
        /// Receives the resolved language and the initialized flag; InitLanguage's fallback also
        /// reads its AppName.
        /// </summary>
        readonly IFoundationConfigurationManager _configurationManager;

        /// <summary>
        /// Maps language codes to languages: lower-case codes, plus "zh_TW" for Traditional
        /// Chinese. The whole dictionary is replaced each time GetSupportedLanguages runs.
        /// </summary>
        Dictionary<string, EnumLanguage> _supportedLanguages;

        /// <summary>
        /// Returns the current field, so a table rebuilt by a later GetSupportedLanguages call is
        /// also seen through the interface.
        /// </summary>
        Dictionary<string, EnumLanguage> ILocalizationManager.SupportedLanguages => _supportedLanguages;

        #endregion

        #region Constructor

        public LocalizationManager(IFoundationConfigurationManager configurationManager)
        {
            // GetSupportedLanguages reads only AppData, so it can run before _configurationManager
            // is assigned.
            _supportedLanguages = GetSupportedLanguages();

            _configurationManager = configurationManager;
        }

        #endregion

        #region Methods

        public void InitLanguage(EnumLanguage initLanguage = EnumLanguage.Default)
        {
            try
            {
                EnumLanguage language;
                if (initLanguage != EnumLanguage.Default)
                {
                    language = initLanguage;
                }
                else
                {
                    // Locale.Language yields only the language part, e.g. "zh" on a Taiwan device,
                    // so this path maps to SimplifiedChinese and never reaches the "zh_TW" entry;
                    // a code missing from the table gives Default.
                    language = GetLanguage(((Context)AppData.ApplicationContext).Resources.Configuration.Locale.Language);
                }

                // Reverse lookup by value; when no entry holds the language, FirstOrDefault
                // returns a default pair whose Key is null.
                var key = _supportedLanguages.FirstOrDefault(x => x.Value.Equals(language)).Key;
                ((Context)AppData.ApplicationContext).Resources.Configuration.Locale = key == "zh_TW" || key == "zh_tw" ? Java.Util.Locale.Taiwan : new Java.Util.Locale(key);
                _configurationManager.Language = language;
                // The flag is set only on success; the catch block leaves it unchanged.
                _configurationManager.IsLanguageInitialized = true;
            }
            catch (Exception ex)
            {
                Log.Error("Android InitLocalization Failed. English is set as default language");
                Log.Exception(ex);

                // Any failure above falls back by application: BPMobile gets SimplifiedChinese,
                // the first entry in its table, and every other app gets English.
                if (_configurationManager.AppName == EnumApplication.BPMobile)
                {
                    _configurationManager.Language = EnumLanguage.SimplifiedChinese;
                }
                else
                {
                    _configurationManager.Language = EnumLanguage.English;
                }
            }
        }

        public void UpdateLanguage(EnumLanguage enumLanguage, object context = null)
        {
            // This is the application context's Configuration object; its locale is changed in
            // place and then pushed back through UpdateConfiguration.
            var resources = ((Context)AppData.ApplicationContext).Resources.Configuration;
            var language = _supportedLanguages.FirstOrDefault(x => x.Value.Equals(enumLanguage)).Key;

            // A language missing from the current table yields a null key, so the whole update,
            // including the stored language, is skipped.
            if (!string.IsNullOrEmpty(language))
            {
                if (language.Equals("zh_tw") || language.Equals("zh_TW"))
                {
                    resources.Locale = Java.Util.Locale.Taiwan;
                }
                else
                {
                    resources.Locale = new Java.Util.Locale(language);

                }

                // Binding through dynamic lets any object with a Resources property, such as an
                // Activity, be refreshed without a compile-time type; a null context skips only
                // that call.
                dynamic dynamicContext = context;
                dynamicContext?.Resources.UpdateConfiguration(resources, null);
                ((Context)AppData.ApplicationContext).Resources.UpdateConfiguration(resources, null);

                // Unlike InitLanguage, this path does not touch IsLanguageInitialized.
                _configurationManager.Language = enumLanguage;
            }
        }

        public EnumLanguage GetLanguage(string locale)
        {
            var language = EnumLanguage.Default;
            // Example: with the Pelvitix table, "de" gives German, while "fr" or "zh_TW" give
            // Default. A null locale makes ContainsKey throw ArgumentNullException.
            if (_supportedLanguages.ContainsKey(locale))
            {
                _supportedLanguages.TryGetValue(locale, out language);
            }

            return language;
        }

        public string Localize(string key)
        {
            return string.Empty;
        }

        public string GetLanguageCode(EnumLanguage enumLanguage)
        {
            // Gives the code for a language, e.g. German gives "de", or null when the current
            // table lacks that language.
            return _supportedLanguages.FirstOrDefault(x => x.Value.Equals(enumLanguage)).Key;
        }

        /// <summary>
        /// Rebuilds and stores the table for the current variant as well as returning it. The
        /// General brand of Telrebex and JALVATIA offers English only.
        /// </summary>
        public Dictionary<string, EnumLanguage> GetSupportedLanguages()
        {
            // Telrebex and JALVATIA share one choice, where the brand decides between English only
            // and the full twenty-language list.
            if (AppData.ApplicationName == EnumApplication.TelrebexMobile
               || AppData.ApplicationName == EnumApplication.JALVATIAMobile)
            {
                if (AppData.ApplicationBrand == EnumBrand.General)
                {
                    _supportedLanguages = new Dictionary<string, EnumLanguage>
                   {
                       {"en", EnumLanguage.English}
                   };
                }
                else
                {
                    _supportedLanguages = new Dictionary<string, EnumLanguage>
                    {
                        {"en", EnumLanguage.English},
                        {"de", EnumLanguage.German},
                        {"zh", EnumLanguage.SimplifiedChinese},
                        {"zh_TW", EnumLanguage.TraditionalChinese},
                        {"ja", EnumLanguage.Japanese},
                        {"nl", EnumLanguage.Dutch},
                        {"it", EnumLanguage.Italian},
                        {"es", EnumLanguage.Spanish},
                        {"fr", EnumLanguage.French},
                        {"nb", EnumLanguage.NorwegianBokmål},
                        {"tr", EnumLanguage.Turkish},
                        {"cs", EnumLanguage.Czech},
                        {"pl", EnumLanguage.Polish},
                        {"pt", EnumLanguage.Portuguese},
                        {"da", EnumLanguage.Danish},
                        {"sv", EnumLanguage.Swedish},
                        {"ru", EnumLanguage.Russian},
                        {"ko", EnumLanguage.Korean},
                        {"hu", EnumLanguage.Hungarian},
                        {"fi", EnumLanguage.Finnish}
                    };
                }
            }
            else if (AppData.ApplicationName == EnumApplication.eVDispatch)
            {
                _supportedLanguages = new Dictionary<string, EnumLanguage>
                {
                    {"en", EnumLanguage.English},
                    {"fr", EnumLanguage.French},
                    {"es", EnumLanguage.Spanish},
                    {"hi", EnumLanguage.Hindi},
                    {"zh", EnumLanguage.SimplifiedChinese},
                    {"zh_TW", EnumLanguage.TraditionalChinese},
                    {"ja", EnumLanguage.Japanese},
                    {"ru", EnumLanguage.Russian},
                    {"ko", EnumLanguage.Korean},
                    {"fi", EnumLanguage.Finnish}
                };
            }
            else if (AppData.ApplicationName == EnumApplication.BPMobile)
            {
                _supportedLanguages = new Dictionary<string, EnumLanguage>
                {
                    {"zh", EnumLanguage.SimplifiedChinese},
                    {"en", EnumLanguage.English},
                    { "hi", EnumLanguage.Hindi},
                    { "ja", EnumLanguage.Japanese}
                };
            }
            else if (AppData.ApplicationName == EnumApplication.Pelvitix)
            {
                _supportedLanguages = new Dictionary<string, EnumLanguage>
                {
                    {"en", EnumLanguage.English},
                    {"de", EnumLanguage.German},
                    {"nl", EnumLanguage.Dutch}
                };
            }

            // For an application name that matches none of the branches, the field is returned
            // unchanged.
            return _supportedLanguages;
        }

        #endregion
    }

}
