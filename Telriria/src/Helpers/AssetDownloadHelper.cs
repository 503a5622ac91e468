/*
 * Keeps the app's downloadable data files current through one fixed list of nine providers and
 * reports progress in DownloadState. Each public Download method first rebuilds the URL factory
 * and connection handler and wipes country-cross storage, then starts a private download without
 * awaiting it. That download always fetches configuration and labels, and fetches tips, FAQs,
 * rules, teasers and versions only when stale. It reports complete only if every provider's file
 * exists. The Erase methods clear stored files for a chosen set of providers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telriria.Providers;
using Telriria.Providers.Base;
using GalaSoft.MvvmLight;
using LogTracker;
using Newtonsoft.Json;

namespace Telriria.Helpers
{
    public class AssetDownloadHelper : ObservableObject
    {
        #region ===== Properties =====

        private static readonly Lazy<AssetDownloadHelper> _lazyAssetDownloadHelper = new Lazy<AssetDownloadHelper>(() => new AssetDownloadHelper());

        /// <summary>
        /// Built lazily, so the App providers are read on first use of Providers rather than at
        /// type load. The same nine instances are kept after that, even if the App properties
        /// change.
        /// </summary>
        private static readonly Lazy<List<IDynamicFileProvider>> _lazyProviders = new Lazy<List<IDynamicFileProvider>>(() => new List<IDynamicFileProvider>()
        {
            AppConfigurationProvider.Instance,
            App.LabelProvider,
            App.TipsProvider,
            App.FaqsProvider,
            App.RuleProvider,
            App.TeaserProvider,
            App.VersionProvider,
            App.LanguageCodeProvider,
            ConditionalLogicProvider.Instance
        });

        private static readonly int _minutesBeforeRefresh = 60;

        public static AssetDownloadHelper Instance => _lazyAssetDownloadHelper.Value;
        public enum AssetDownloadState
        {
            AssetIncomplete,
            AssetComplete,
            AssetDownloading,
            AssetNone
        }

        /// <summary>
        /// Defaults to AssetIncomplete, the enum's first member, until a download assigns it.
        /// </summary>
        private AssetDownloadState _downloadState;
        public AssetDownloadState DownloadState
        {
            get => _downloadState;
            private set => this.SetProperty(ref _downloadState, value);
        }

        private List<IDynamicFileProvider> Providers => _lazyProviders.Value;

        #endregion

        #region ===== Methods =====

        /// <summary>
        /// True only when none of the nine providers reports a missing file; a single missing file
        /// makes it false.
        /// </summary>
        private bool IsAssetSanitized()
        {
            return Providers.FirstOrDefault(x => !x.Exists()) == null;
        }

        public void EraseAssets()
        {
            foreach (IDynamicFileProvider provider in Providers)
                provider.ClearInternalStorage();
        }

        public void EraseAssets(ProviderConfig config)
        {
            var providers = Providers.Where(provider => provider.Config.Equals(config));
            foreach (IDynamicFileProvider provider in providers)
                provider.ClearInternalStorage();
        }

        public void EraseCountryCross()
        {
            var providers = Providers.Where(provider => provider.Config.CountryType == CountryType.CountryCross);
            foreach (var provider in providers)
                provider.ClearInternalStorage();
        }

        public void EraseCountryDependent()
        {
            // The configuration provider is left alone even when it is country-dependent; the
            // localized variant below has no such exclusion.
            var providers = Providers.Where(provider => provider.Config.CountryType == CountryType.CountryDependent && !(provider is AppConfigurationProvider));
            foreach (var provider in providers)
                provider.ClearInternalStorage();
        }

        public void EraseCountryDependetLocalized()
        {
            var providers = Providers.Where(provider => provider.Config.CountryType == CountryType.CountryDependent && provider.Config.Localized);
            foreach (var provider in providers)
                provider.ClearInternalStorage();
        }

        public void EraseImages()
        {
            App.ImageManager.ClearInternalStorage();
        }

        /// <summary>
        /// Returns once the download has started, because the task is not awaited. Completion is
        /// seen only through DownloadState.
        /// </summary>
        public void DownloadAssetsAsync()
        {
            RefreshLocalProviders();
            DownloadAssets();
        }

        public void DownloadCountryRelatedAsync()
        {
            RefreshLocalProviders();
            DownloadCountryRelated();
        }

        /// <summary>
        /// Runs before each download so the new handler is in use and the erased country-cross
        /// files count as absent in NeedsRefresh.
        /// </summary>
        public void RefreshLocalProviders()
        {
            App.RefreshUrlFactory();
            App.RefreshConnectionHandler();
            EraseCountryCross();
        }

        public void DownloadImages()
        {
            App.VersionManager.InitFromServerVersionCollectionAsync();
        }
        #endregion

        #region ===== Private Methods =====

        private async Task DownloadAssets()
        {
            // A failure fetching countries is swallowed, so the country files and images are still
            // downloaded.
            try
            {
                await App.ConnectionHandler.GetCountries();
            }
            catch
            { }
            
            // Passing false keeps provider models in memory even when a fetch fails.
            await DownloadCountryRelated(false);
            DownloadImages();
        }

        private async Task DownloadCountryRelated(bool resetModel = true)
        {
            DownloadState = AssetDownloadState.AssetDownloading;
            // Configuration and labels are started at once and awaited in turn, with errors
            // swallowed, so their tasks are never left in the Created state.
            var configTask = AppConfigurationProvider.Instance.RefreshFromBackend();
            try
            {
                await configTask;
            }
            catch { }

            var labelTask = App.ConnectionHandler.GetLabels();
            try
            {
                await labelTask;
            }
            catch { }

            // The other five entries are cold tasks that run only if they are started below.
            var providers = new List<(IDynamicFileProvider, Task)>() {
                (AppConfigurationProvider.Instance, configTask),
                (App.LabelProvider, labelTask),
                (App.TipsProvider, new Task<object>(()=> App.ConnectionHandler.GetTips())),
                (App.FaqsProvider, new Task<object>(()=> App.ConnectionHandler.GetFaqList())),
                (App.RuleProvider, new Task<object>(()=> App.ConnectionHandler.GetRule())),
                (App.TeaserProvider, new Task<object>(()=> App.ConnectionHandler.GetTeaser())),
                (App.VersionProvider, new Task<object>(()=>App.ConnectionHandler.GetVersions()))
            };

            // Only stale providers with unstarted tasks are kept, so configuration and labels are
            // never restarted. For example, tips saved 30 minutes ago are skipped and their task
            // stays Created.
            var filteredProviders = providers.Where(provider =>
                NeedsRefresh(provider.Item1) && provider.Item2.Status == TaskStatus.Created)
                    .Select((arg) => arg.Item2).ToList();

            try
            {
                // Each cold task gives the download's own task, which is awaited too, so the
                // check below sees the tips, FAQ, rule, teaser and version files.
                filteredProviders.ForEach(task => task.Start());
                await Task.WhenAll(filteredProviders.Select(async task => await (await (Task<object>)task as Task ?? Task.CompletedTask)));
            }
            catch (Exception e)
            {
                this.Log("[AssetDownloadHelper] - Error Downloading Files:" + e);
            }

            // This check covers all nine providers, including the language-code and
            // conditional-logic ones that are not downloaded here.
            if (IsAssetSanitized())
            {
                if (resetModel)
                {
                    // Providers whose task did not run to completion lose their model, while
                    // skipped (Created) ones keep theirs. For example, if GetRule throws, the rule
                    // task is Faulted and RuleProvider.ClearModel runs.
                    var providersToReset = providers.Where(provider =>
                        provider.Item2.Status != TaskStatus.RanToCompletion && provider.Item2.Status != TaskStatus.Created)
                            .Select(provider => provider.Item1);
                    foreach (var provider in providersToReset)
                        provider.ClearModel();
                }
                DownloadState = AssetDownloadState.AssetComplete;
            }
            else
            {
                DownloadState = AssetDownloadState.AssetIncomplete;
            }
        }

        /// <summary>
        /// A file missing from internal storage is always refreshed. One updated 61 minutes ago
        /// gives 61 &gt; 60 and is refreshed, but one updated exactly 60 minutes ago is not.
        /// </summary>
        private bool NeedsRefresh(IDynamicFileProvider provider)
        {
            DateTime now = DateTime.Now;
            if (!provider.ExistsInInternalStorage() || (now - provider.LastUpdate).TotalMinutes > _minutesBeforeRefresh)
            {
                return true;
            }
            return false;
        }
        #endregion

    }
}
