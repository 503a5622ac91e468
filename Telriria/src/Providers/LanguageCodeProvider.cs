/*
 * Decides which country, language and region the app uses and keeps that choice in step with
 * downloaded assets. A pending choice, a saved choice persisted through MyStorageManager and a
 * default from the country configuration are combined by LanguageDescriptor. SetLanguagePreference
 * records a pending choice and starts downloads; AssetDownloadHelper's DownloadState changes then
 * commit it or drop it. Committing erases assets that no longer apply, persists the choice, raises
 * LanguageChanged and downloads images.
 */
namespace Telriria.Providers
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Telriria.Helpers;
    using Telriria.Models;
    using Telriria.Providers.Base;
    using Nito.AsyncEx;

    public class LanguageCodeProvider : MyBaseProvider<CountriesDescriptor>
    {
        static readonly bool LOCALIZED = false;
        static readonly string FOLDER_NAME = "country";
        static readonly string FILE_NAME = "country.config.json";

        /// <summary>
        /// Raised with the previous and new saved descriptors whenever a saved descriptor replaces
        /// an earlier one; the first assignment, as in the constructor, raises nothing.
        /// </summary>
        public event Action<(LanguageCodeDescriptor previous, LanguageCodeDescriptor current)> LanguageChanged;

        LanguageCodeDescriptor _savedLanguageDescriptor;

        List<Country> ModelCountries => this.Model.Countries ?? new List<Country>();
        /// <summary>
        /// Precedence is pending choice, then saved choice, then default; a descriptor counts only
        /// if its CountryCode is non-empty, so a saved descriptor with an empty country falls
        /// through to the default.
        /// </summary>
        public LanguageCodeDescriptor LanguageDescriptor 
        { 
            get
            {
                if(!string.IsNullOrEmpty(TemporaryLanguageDescriptor?.CountryCode))
                {
                    return TemporaryLanguageDescriptor;
                }
                if (!string.IsNullOrEmpty(SavedLanguageDescriptor?.CountryCode))
                {
                    return SavedLanguageDescriptor;
                }
                return DefaultLanguageDescriptor;
            }
        }
        LanguageCodeDescriptor TemporaryLanguageDescriptor { get; set; }
        /// <summary>
        /// A null value is ignored entirely. Otherwise the value is stored first, and
        /// LanguageChanged fires while the field still holds the old descriptor, so handlers
        /// reading LanguageDescriptor with no pending choice still see the previous selection.
        /// </summary>
        LanguageCodeDescriptor SavedLanguageDescriptor 
        {
            get => _savedLanguageDescriptor;
            set
            {
                if (value != null)
                {
                    MyStorageManager.SaveLanguageCode(value);
                    if (_savedLanguageDescriptor != null)
                    {
                        LanguageChanged?.Invoke((_savedLanguageDescriptor, value));
                    }
                    _savedLanguageDescriptor = value;
                }
            }
        }
        public LanguageCodeDescriptor DefaultLanguageDescriptor { get; private set; }
        public List<Country> Countries { get => this.ModelCountries; }
        public string SelectedRegion { get => this.SelectedCountry.Region; }
        public Country SelectedCountry { get => this.ModelCountries.FirstOrDefault(x => x.Id == LanguageDescriptor.CountryCode); }
        public Language SelectedLangage { get => this.SelectedCountry?.Languages.FirstOrDefault(x => x.Id == this.LanguageDescriptor.LanguageCode); }

        /// <summary>
        /// When true, the next completed asset download commits the pending choice;
        /// CommitLanguagePreference resets it.
        /// </summary>
        bool AutoCommit;

        string Language;

        /// <summary>
        /// Builds a culture from the hyphenated tag, such as "it-IT"; if that throws, it falls back
        /// to the language code alone, "it". It reads the descriptor through
        /// App.LanguageCodeProvider.
        /// </summary>
        public CultureInfo Formatter
        {
            get
            {
                try
                {
                    return new CultureInfo(App.LanguageCodeProvider.LanguageDescriptor.CountryLanguageCodeStandard);
                }
                catch
                {
                    return new CultureInfo(App.LanguageCodeProvider.LanguageDescriptor.LanguageCode);
                }
            }
        }
        public LanguageCodeProvider() : base(
            new ProviderConfig(RegionType.RegionCross, CountryType.CountryCross, LOCALIZED),
            FOLDER_NAME,
            FILE_NAME)
        {
            this.Language = Java.Util.Locale.Default.ToString();
            // The default must exist before the branches below, because
            // GetLanguageCodeDescriptorFromSystem returns it when a country is not in the model.
            DefaultLanguageDescriptor = GetDefaultLanguageCodeDescriptorFromJson();

            LanguageCodeDescriptor languageCode = MyStorageManager.GetLanguageCode();
            // A stored descriptor with a region is reused as is. Otherwise the last app version
            // decides: up to 1.1.3 the country is fixed to IT with the system language; up to
            // 2.0.1 a stored country and language are looked up again to obtain a region; later,
            // the system locale becomes only a pending choice and nothing is persisted until a
            // commit.
            if(!string.IsNullOrEmpty(languageCode?.RegionCode))
            {
                SavedLanguageDescriptor = languageCode;
            }
            else
            {
                if (MyStorageManager.GetAppLastVersion() <= new Version("1.1.3"))
                {
                    string country = "IT";
                    SavedLanguageDescriptor = GetLanguageCodeDescriptorFromSystem(country);
                }
                else
                {
                    if (MyStorageManager.GetAppLastVersion() <= new Version("2.0.1") &&
                        !string.IsNullOrEmpty(languageCode?.CountryCode) &&
                        !string.IsNullOrEmpty(languageCode?.LanguageCode))
                    {
                        string country = languageCode.CountryCode;
                        string language = languageCode.LanguageCode;
                        SavedLanguageDescriptor = GetLanguageCodeDescriptorFromSystem(country, language);
                    }
                    else
                    {
                        TemporaryLanguageDescriptor = GetLanguageCodeDescriptorFromSystem();
                    }
                }
            }
            AssetDownloadHelper.Instance.PropertyChanged += this.Instance_PropertyChanged;
        }

        /// <summary>
        /// Reports a change only when a locale was recorded and differs, then records the current
        /// one, so "it_IT" followed by "en_US" gives true once and false on the next call.
        /// </summary>
        public bool SystemLanguageChanged()
        {
            bool isChanged = !string.IsNullOrEmpty(Language) && this.Language != Java.Util.Locale.Default.ToString();
            this.Language = Java.Util.Locale.Default.ToString();
            return isChanged;
        }

        public bool IsFirstSetup()
        {
            return MyStorageManager.GetLanguageCode() == null;
        }

        public List<Language> GetLanguagesForCountry(Country country)
        {
            return Countries.FirstOrDefault(x => x.Id == country.Id)?.Languages ?? new List<Language>();
        }

        public async Task<List<Country>> GetCountriesAsync()
        {
            CountriesDescriptor countriesDescriptor = null;
            try
            {
                countriesDescriptor = await App.ConnectionHandler.GetCountries();
            }
            catch
            {
                //Use the last Downloaded Countries.json
                this.Log("Could not download Countries - Getting last downloaded countries");
            }
            this.DefaultLanguageDescriptor = GetDefaultLanguageCodeDescriptorFromJson();
            return this.ModelCountries;
        }

        public List<Country> GetModelCountries()
        {
            return ModelCountries;
        }

        /// <summary>
        /// Returns false and changes nothing unless the model lists both the country and the
        /// language. An earlier pending choice has its differing assets erased before the new one
        /// is recorded and downloads start; autoCommit decides whether completion commits it.
        /// </summary>
        public bool SetLanguagePreference(Country country, Language language, bool autoCommit = false)
        {
            if (IsLanguagePreferenceAvailable(country, language))
            {
                LanguageCodeDescriptor descriptor = new LanguageCodeDescriptor(language.Id, country.Id, country.Region);
                if (TemporaryLanguageDescriptor != null)
                {
                    CleanFiles(TemporaryLanguageDescriptor, descriptor);
                }
                TemporaryLanguageDescriptor = descriptor;
                AssetDownloadHelper.Instance.DownloadCountryRelatedAsync();
                AutoCommit = autoCommit;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reverts by re-selecting the saved pair, or the default when none is saved, so the
        /// pending descriptor is replaced rather than cleared and AutoCommit becomes false; an
        /// unlisted pair changes nothing.
        /// </summary>
        public void AbortLanguagePreference()
        {
            if(TemporaryLanguageDescriptor != null)
            {
                LanguageCodeDescriptor descriptor = 
                    !string.IsNullOrEmpty(SavedLanguageDescriptor?.CountryCode) ? SavedLanguageDescriptor : DefaultLanguageDescriptor;
                Country country = ModelCountries.FirstOrDefault(x => x.Id == descriptor.CountryCode);
                Language language = country?.Languages.FirstOrDefault(x => x.Id == descriptor.LanguageCode);
                this.SetLanguagePreference(country, language);
            }
        }

        public void CommitLanguagePreference()
        {
            // A copy is taken and the pending descriptor is cleared before saving, so from then on
            // LanguageDescriptor resolves to the saved value.
            if (TemporaryLanguageDescriptor != null)
            {
                LanguageCodeDescriptor temporaryLanguageDescriptor = new LanguageCodeDescriptor(
                    TemporaryLanguageDescriptor.LanguageCode,
                    TemporaryLanguageDescriptor.CountryCode,
                    TemporaryLanguageDescriptor.RegionCode);
                TemporaryLanguageDescriptor = null;
                if (!IsFirstSetup())
                {
                    CleanImages();
                    CleanFiles(SavedLanguageDescriptor, temporaryLanguageDescriptor);
                }
                SavedLanguageDescriptor = temporaryLanguageDescriptor;
                this.Log("New Language Setting Completed: " + this.LanguageDescriptor.CountryLanguageCodeStandard);
                DownloadImages();
                this.AutoCommit = false;
            }
            else
            {
                // With no pending choice, the current selection is requested again with autoCommit
                // true, so the commit happens when its download completes.
                this.SetLanguagePreference(this.SelectedCountry, this.SelectedLangage, true);
            }
        }

        /// <summary>
        /// Erases only the asset groups that differ: a region change erases country-cross assets, a
        /// country change erases country-dependent ones, and a language change within one country
        /// erases the localized ones. For example, it/IT to fr/FR in the same region erases only
        /// country-dependent assets.
        /// </summary>
        private void CleanFiles(LanguageCodeDescriptor previousLanguage, LanguageCodeDescriptor languageToSave)
        {
            if (previousLanguage.RegionCode != languageToSave.RegionCode)
            {
                AssetDownloadHelper.Instance.EraseCountryCross();
            }
            if (previousLanguage.CountryCode != languageToSave.CountryCode)
            {
                AssetDownloadHelper.Instance.EraseCountryDependent();
            }
            else if (previousLanguage.LanguageCode != languageToSave.LanguageCode)
            {
                AssetDownloadHelper.Instance.EraseCountryDependetLocalized();
            }
        }

        void CleanImages()
        {
            AssetDownloadHelper.Instance.EraseImages();
        }

        void ResetImages()
        {
            this.CleanImages();
            this.DownloadImages();
        }

        void DownloadImages()
        {           
            AssetDownloadHelper.Instance.DownloadImages();
        }

        /// <summary>
        /// Only DownloadState changes matter. A completed download commits only when AutoCommit is
        /// set, otherwise the pending choice waits for an explicit commit. A return to AssetNone
        /// abandons the pending choice, erasing the assets where it differs from the saved or
        /// default descriptor.
        /// </summary>
        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "DownloadState")
            {
                if (AutoCommit && AssetDownloadHelper.Instance.DownloadState == AssetDownloadHelper.AssetDownloadState.AssetComplete)
                {
                    CommitLanguagePreference();
                }
                else if (AssetDownloadHelper.Instance.DownloadState == AssetDownloadHelper.AssetDownloadState.AssetNone)
                {
                    if (TemporaryLanguageDescriptor != null)
                    {
                        CleanFiles(TemporaryLanguageDescriptor, SavedLanguageDescriptor ?? DefaultLanguageDescriptor);
                    }
                    TemporaryLanguageDescriptor = null;
                }
            }
        }

        /// <summary>
        /// True only when the model lists the country and that country lists the language, matched
        /// by Id; the null-conditional Ids let null arguments through without throwing.
        /// </summary>
        bool IsLanguagePreferenceAvailable(Country country, Language language)
        {
            Country temporaryCountry = this.ModelCountries.FirstOrDefault((x) => { return x.Id == country?.Id; });
            Language temporaryLanguage = temporaryCountry?.Languages.FirstOrDefault((x) => { return x.Id == language?.Id; });
            if (temporaryLanguage != null) 
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes the first country flagged Default and its first Default language; any missing part
        /// becomes an empty string, giving a descriptor that LanguageDescriptor still returns as
        /// its last fallback.
        /// </summary>
        LanguageCodeDescriptor GetDefaultLanguageCodeDescriptorFromJson()
        {
            Country countryDescriptorDefaultCountry = this.ModelCountries.FirstOrDefault(x => { return x.Default; });
            Language countryDescriptorDefaultLanguage = countryDescriptorDefaultCountry?.Languages.FirstOrDefault(x => { return x.Default; });

            string countryCode = countryDescriptorDefaultCountry?.Id ?? "";
            string languageCode = countryDescriptorDefaultLanguage?.Id ?? "";
            string region = countryDescriptorDefaultCountry?.Region ?? "";

            return new LanguageCodeDescriptor(languageCode, countryCode, region);
        }

        LanguageCodeDescriptor GetLanguageCodeDescriptorFromSystem(string osCountry = null, string osLanguage = null)
        {
            CultureInfo.CurrentUICulture.ClearCachedData();
            string tag = CultureInfo.CurrentUICulture.IetfLanguageTag;
            // An IETF tag such as "en-US" splits into language "en" and country "US"; explicit
            // arguments take priority over these parts.
            var languageData = tag.Split("-");

            if (osCountry == null)
            {
                osCountry = languageData.Length > 1 ? languageData[1] : "";
            }

            if (osLanguage == null)
            {
                osLanguage = languageData.Length > 0 ? languageData[0] : "";
            }

            Country osCountryDescriptor = ModelCountries.FirstOrDefault(x => { return x.Id == osCountry; });
            // If the country lacks the requested language, its Default language is used; with
            // neither, the language code ends up empty.
            Language osLanguageDescriptor = 
                osCountryDescriptor?.Languages.FirstOrDefault(x => { return x.Id == osLanguage; }) ??
                osCountryDescriptor?.Languages.FirstOrDefault(x => { return x.Default; });

            if (osCountryDescriptor == null)
            {
                return DefaultLanguageDescriptor;
            }

            string languageCode = osLanguageDescriptor?.Id ?? "";
            string countryCode = osCountryDescriptor?.Id ?? "";
            string region = osCountryDescriptor?.Region ?? "";

            return new LanguageCodeDescriptor(languageCode, countryCode, region);
        }
    }
}
