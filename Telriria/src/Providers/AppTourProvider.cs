/*
 * Provides the app tour model from apptour.json in the non-localized, region-cross, country-cross
 * AppTour folder through a lazily created shared instance.
 */
namespace Telriria.Providers
{
    using System;
    using Telriria.Models;
    using Telriria.Providers.Base;
    using SettingsProviderLib;

    public class AppTourProvider : MyBaseProvider<AppTourModel>
    {
        static readonly Lazy<AppTourProvider> lazy = new Lazy<AppTourProvider>(() =>
        {
            return new AppTourProvider();
        });

        public static AppTourProvider Instance => lazy.Value;

        static readonly string APP_TOUR_FILE_NAME = "apptour.json";
        static readonly string APP_TOUR_FOLDER_NAME = "AppTour";
        static readonly bool LOCALIZED = false;

        public AppTourProvider() :
            base(new ProviderConfig(RegionType.RegionCross, CountryType.CountryCross, LOCALIZED), APP_TOUR_FOLDER_NAME, APP_TOUR_FILE_NAME)
        {
        }

        /// <summary>
        /// Answers true for every new and old model pair, so the base provider's save decision
        /// never depends on comparing them.
        /// </summary>
        protected override bool ShouldSave(AppTourModel modelNew, AppTourModel modelOld)
        {
            return true;
        }
    }
}
