/*
 * Holds a pending country and language choice next to the previously confirmed one, and falls back
 * to App.LanguageCodeProvider's current selection whenever a field is null. Setting a different
 * pending country also resets the pending language to that country's default. HasCountryChanged
 * compares pending and previous by Id, and CleanTMP drops the pending choice so reads fall back to
 * the provider again.
 */
using System;
using System.Collections.Generic;
using Telriria.Models;

namespace Telriria.Helpers
{
    public class MultiCountryManager
    {
        private MultiCountryManager()
        {
        }

        public static MultiCountryManager Instance { get { return LazyInstance.Value; } }
        static Lazy<MultiCountryManager> LazyInstance = new Lazy<MultiCountryManager>(() => new MultiCountryManager());
        public List<Country> Countries => App.LanguageCodeProvider.Countries;

        Country _PreviousCountrySelected;
        /// <summary>
        /// The provider's selection is cached on the first read, unlike the pending getters, which
        /// only return the fallback without storing it.
        /// </summary>
        public Country PreviousCountrySelected { get
            {
                if (_PreviousCountrySelected == null)
                {
                    _PreviousCountrySelected = App.LanguageCodeProvider.SelectedCountry;
                }
                return _PreviousCountrySelected;
            }
            set
            {
                _PreviousCountrySelected = value;
            }
        }
        public List<Language> CurrentCountryLanguages;

        Language _PreviousLanguageSelected;
        public Language PreviousLanguageSelected
        {
            get
            {   
                if (_PreviousLanguageSelected == null)
                {
                    _PreviousLanguageSelected = App.LanguageCodeProvider.SelectedLangage;
                }
                return _PreviousLanguageSelected;
            }
            set
            {
                _PreviousLanguageSelected = value;
            }
        }

        Country _TMPcountrySelected;
        /// <summary>
        /// While no pending country is set, the provider's current country is returned without
        /// being stored.
        /// </summary>
        public Country TMPCountrySelected { 
            get {
                if (_TMPcountrySelected == null)
                {
                    return App.LanguageCodeProvider.SelectedCountry;
                }
                return _TMPcountrySelected;
            } 
            set
            {
                // Setting the same country object again keeps the pending language the user
                // already picked.
                if (_TMPcountrySelected != value)
                {
                    _TMPcountrySelected = value;
                    // If the country has no default language, this throws after
                    // _TMPcountrySelected has already changed, so the pending language keeps its
                    // old value.
                    TMPLanguageSelected = GetDefaultLanguage(value);
                }
            } 
        }
        Language _TMPlanguageSelected;
        public Language TMPLanguageSelected
        {
            get
            {
                if (_TMPlanguageSelected == null)
                {
                    return App.LanguageCodeProvider.SelectedLangage;
                }
                return _TMPlanguageSelected;
            }
            set
            {
                _TMPlanguageSelected = value;
            }
        }

        /// <summary>
        /// Compares by Id, so two different objects for the same country count as unchanged.
        /// </summary>
        public bool HasCountryChanged => TMPCountrySelected.Id != PreviousCountrySelected.Id;

        public void CleanTMP()
        {
            _TMPcountrySelected = null;
            _TMPlanguageSelected = null;
        }

        /// <summary>
        /// Returns the first language flagged Default, in list order.
        /// </summary>
        private Language GetDefaultLanguage(Country country)
        {
            foreach (Language l in country.Languages)
            {
                if (l.Default)
                {
                    return l;
                }
            }
            throw (new FormatException("There is not a default (check json)"));
        }

        /// <summary>
        /// With no pending choice set, this checks the provider's current selection instead.
        /// </summary>
        public bool isCompleted()
        {
            return TMPCountrySelected != null && TMPLanguageSelected != null;

        }


        
    }
}
