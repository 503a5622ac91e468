/*
 * Lists articles or tutorials page by page and keeps only items that match the paired hearing
 * system. Init resets paging and picks the section from the given typeId or from the top
 * navigation entry. RefreshItemList fetches the next page while no load is running and the list
 * has not ended. FilterByCategory restarts from the first page of one article category. Each page
 * moves OffSet forward by the server's item count, is reduced by FilterByHA and is appended to
 * ArticlesList, and an empty page marks the end. OnArticleDetailsClick pushes the details page
 * whose TypeId ArticleDetailsViewModel uses to choose its fetch.
 */
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telriria.Connect.Base;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.Providers;
using GalaSoft.MvvmLight.Command;
using SdkManager;

namespace Telriria.ViewModels
{
    public class ArticlesViewModel : MyBaseViewModel
    {
        public event Action<string, string> ErrorHandler;

        private bool _ArticlesIsLoading;

        public bool ArticlesIsLoading
        {
            get => _ArticlesIsLoading;
            set => Set(() => ArticlesIsLoading, ref _ArticlesIsLoading, value);
        }

        /// <summary>
        /// Set when a page comes back empty, and it stops RefreshItemList from fetching. Only
        /// FilterByCategory resets it to false.
        /// </summary>
        private bool ArticlesHasEnded { get; set; }

        private string CurrentCategoryId = "all";

        /// <summary>
        /// Appended to by each page. FilterByCategory clears it first, while calling Init again adds
        /// to the rows already shown.
        /// </summary>
        public ObservableRangeCollection<ArticleDetails> ArticlesList { get; } = new ObservableRangeCollection<ArticleDetails>();

        public static int ELEMENTS_BEFORE_ENDS => 2;

        /// <summary>
        /// Counts the items the server returned, before filtering, so the next request starts after
        /// them even when FilterByHA drops some. Example: a first page of 10 items with 3 filtered
        /// out still moves OffSet from 0 to 10.
        /// </summary>
        private int OffSet;

        public string PageType;

        ObservableRangeCollection<ArticleCategory> _ArticleCategoryList = new ObservableRangeCollection<ArticleCategory>();
        public ObservableRangeCollection<ArticleCategory> ArticleCategoryList
        {
            get => _ArticleCategoryList;
            set => _ArticleCategoryList = value;
        }

        private string EmptyListErrorMessage => LabelProvider.Get("AL_15");

        private string NetworkErrorMessage => LabelProvider.Get("AL_15");

        private string ErrorTitle => LabelProvider.Get("AL_20");

        public ArticlesViewModel()
        {
        }

        public void Init(string typeId = null)
        {
            OffSet = 0;
            CurrentCategoryId = "all";
            Title = NavigationViewModel?.NavigationStack?.LastOrDefault()?.MenuItem?.Title ?? "";
            // An explicit typeId takes precedence over the navigation entry's TypeId. Any value
            // other than the two checked below starts no fetch.
            PageType = typeId ?? NavigationViewModel?.NavigationStack?.LastOrDefault()?.TypeId;

            if (PageType == "tutorials")
                GetTutorialsArticlesCall(Section.Tutorials, OffSet);

            if (PageType == "services_articles")
                GetTutorialsArticlesCall(Section.Articles, OffSet);
        }

        public void OnArticleDetailsClick(ArticleDetails articleDetails)
        {
            if (PageType == "services_articles")
            {
                GoTo(
                    "services_article_details",
                    NavigationType.Push,
                    "",
                    articleDetails
                );
            }
            else
            {
                GoTo(
                    "tutorials_details",
                    NavigationType.Push,
                    "",
                    articleDetails
                );
            }
        }

        /// <summary>
        /// Applies only to the articles section, whatever PageType is.
        /// </summary>
        public void FilterByCategory(ArticleCategory articleCategory)
        {
            OffSet = 0;
            ArticlesHasEnded = false;
            CurrentCategoryId = articleCategory.Id;
            ArticlesList.Clear();
            GetTutorialsArticlesCall(Section.Articles, OffSet, CurrentCategoryId);
        }

        /// <summary>
        /// Returns null instead of a task while a load is running or once the list has ended, so
        /// callers must check for null before awaiting. Any PageType other than tutorials is loaded
        /// as articles in the current category.
        /// </summary>
        public Task RefreshItemList()
        {
            if (ArticlesIsLoading) return null;

            if (PageType == "tutorials")
            {
                return ArticlesHasEnded ? null : GetTutorialsArticlesCall(Section.Tutorials, OffSet);
            }
            else
            {
                return ArticlesHasEnded ? null : GetTutorialsArticlesCall(Section.Articles, OffSet, CurrentCategoryId);
            }
        }

        private async Task GetTutorialsArticlesCall(Section section, int offSet, string categoryId = "all")
        {
            ArticlesIsLoading = true;
            try
            {
                // Any other section gives a null response, which is handled below as the end of
                // the list.
                var response = section switch
                {
                    Section.Articles => (await App.ConnectionHandler.GetArticleList(categoryId, offSet)),
                    Section.Tutorials => (await App.ConnectionHandler.GetTutorialsList(categoryId, offSet)),
                    _ => null,
                };

                // A null response, null items and zero items all mark the list as ended.
                if (response != null && response.ArticleItems != null && response.ArticleItems.Count > 0)
                {
                    OffSet += response.ArticleItems.Count;
                    var filteredList = ArticlesViewModel.FilterByHA(response.ArticleItems, SDKManager.Instance.PairedDevice);
                    ArticlesList.AddRange(filteredList, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                }
                else
                {
                    ArticlesHasEnded = true;
                }

                ArticlesIsLoading = false;
            }
            catch (Exception e)
            {
                ArticlesIsLoading = false;

                // A 404 stops quietly, with no error event, and ArticlesHasEnded stays unchanged.
                if (e is RestException ex && ex.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    Console.WriteLine($"RestException {ex}");
                    return;
                }

                Console.WriteLine($"Network error {e}");

                ErrorHandler?.Invoke(ErrorTitle, NetworkErrorMessage);
            }
        }

        /// <summary>
        /// Keeps the items in their original order and drops those that ShouldAddArticlesTutorials
        /// rejects.
        /// </summary>
        public static List<ArticleDetails> FilterByHA(List<ArticleDetails> articleItems, IHearingSystem pairedDevice)
        {
            var result = new List<ArticleDetails>();

            foreach (var articleItem in articleItems)
            {
                if (ShouldAddArticlesTutorials(articleItem.Tags, pairedDevice))
                    result.Add(articleItem);
            }

            return result;
        }

        /// <summary>
        /// Articles without tags are always kept. Each tag loses its "mapp:" prefix, is split on
        /// "/" and is grouped by its lowercased key. Tags that don't split into exactly two parts
        /// are ignored. An article is rejected only when a device value is known and missing from
        /// that key's values.
        /// </summary>
        static bool ShouldAddArticlesTutorials(List<string> Tags, IHearingSystem PairedDevice)
        {
            if (Tags == null || !Tags.Any())
                return true;

            Dictionary<string, List<string>> dict = new Dictionary<string, List<string>>();

            foreach (var Tag in Tags)
            {
                var trimedTag = StringHelper.TrimStart(Tag, "mapp:");
                var splitedTag = trimedTag.Split("/").ToList();
                // Example: "mapp:form-factor/ric" and "mapp:form-factor/bte" give form-factor with
                // the values ric and bte. A current form factor of "cic" then rejects the article,
                // while a null one keeps it.
                if (splitedTag.Count == 2)
                {
                    if (dict.ContainsKey(splitedTag[0].ToLowerInvariant()))
                        dict[splitedTag[0].ToLowerInvariant()].Add(splitedTag[1].ToLowerInvariant());
                    else
                        dict.Add(splitedTag[0].ToLowerInvariant(), new List<string> { splitedTag[1].ToLowerInvariant() });
                }
            }

            var currentManufacturer = SDKManager.Instance.Manufacturer?.NameKey?.ToLowerInvariant();
            var currentFormFactor = HearingAidTypeProvider.SelectedHearingAidType?.FormFactor.ToString().ToLowerInvariant();

            // Uses the left side's battery info when the device has a left side, otherwise the
            // right side's. With no paired device this is null.
            var currentBatteryType = PairedDevice != null && PairedDevice.HasLeft ? PairedDevice?.LeftBatteryInfo : PairedDevice?.RightBatteryInfo;

            foreach (var key in dict.Keys)
            {
                var value = dict[key];

                // Keys other than these three don't affect the result.
                switch (key)
                {
                    case "manufacturers":
                        if (currentManufacturer != null && !value.Contains(currentManufacturer))
                            return false;
                        break;
                    case "battery":
                        {
                            var currentBattery = BatteryInfoHelper.StringBatteryType(currentBatteryType);

                            // When the device reports no battery, this falls back to the type
                            // stored in BatteryTypeConnectionHelper. If that is NONE,
                            // currentBattery stays null and the battery tag filters nothing.
                            if (currentBattery == null)
                            {
                                var batteryTypeFromHa = BatteryTypeConnectionHelper.Instance.GetSelectedbatteryType();

                                if (batteryTypeFromHa != BatteryType.NONE)
                                    currentBattery = BatteryInfoHelper.StringBatteryType(BatteryTypeConnectionHelper.Instance.GetSelectedbatteryType());
                            }

                            if (!string.IsNullOrEmpty(currentBattery) && !value.Contains(currentBattery))
                                return false;
                        }
                        break;
                    case "form-factor":
                        if (currentFormFactor != null && !value.Contains(currentFormFactor))
                            return false;
                        break;
                }
            }

            return true;
        }
    }
}
