/*
 * Shows one article or tutorial. Init reads the ArticleDetails passed as the first parameter of
 * the top navigation entry, clears the screen with an empty record and starts a fetch chosen by
 * that entry's TypeId. When a fetch succeeds, the Article_Details setter spreads the record over
 * the bindable text and flag properties that the view reads, and SetImageViewHeight is raised. A
 * null reply or an exception raises ErrorHandler with the localized title and message instead. The
 * passed item's title is kept in AnalyticsTagName and is the only state parameter given to view
 * tracking.
 */
using System;
using System.Linq;
using Telriria.Connect.Base;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.ViewModels;

namespace Telriria.ViewModels
{
    public class ArticleDetailsViewModel : MyBaseViewModel
    {
        /// <summary>
        /// Raised with the title first and the message second when a fetch fails or returns
        /// nothing.
        /// </summary>
        public event Action<string, string> ErrorHandler;

        /// <summary>
        /// Raised only after a fetched article has been applied, so the view can size its image to
        /// the new content.
        /// </summary>
        public event Action SetImageViewHeight;

        bool _ArticleDetailsAreLoading;
        public bool ArticleDetailsAreLoading
        {
            get => _ArticleDetailsAreLoading;
            set => Set(() => ArticleDetailsAreLoading, ref _ArticleDetailsAreLoading, value);
        }

        /// <summary>
        /// Set in Init from the passed item's title. It stays null until Init has run.
        /// </summary>
        private string AnalyticsTagName;

        private string NetworkErrorMessage => LabelProvider.Get("AL_15");

        private string ErrorTitile => LabelProvider.Get("AL_20");

        public ArticleDetailsViewModel()
        {
        }

        ArticleDetails _Article_Details;
        public ArticleDetails Article_Details
        {
            get => _Article_Details;
            set
            {
                // The change is notified first. A null value returns early and leaves every
                // derived property at its previous value.
                Set(() => Article_Details, ref _Article_Details, value);

                if (value == null)
                {
                    return;
                }

                string _articleDetailsDate = "";
                Title = value.Category;
                ArticleCategory = value.Category;
                ArticleTitle = value.Title;
                ArticleImageUrl = value.DetailImageUrl;
                // The trailing space separates the date from the author part added below. The
                // month name comes from the app's language formatter.
                if (value.Date.HasValue)
                    _articleDetailsDate = value.Date.Value.ToString("dd MMMM yyyy", App.LanguageCodeProvider.Formatter) + " ";

                ArticleDateAndAuthor = _articleDetailsDate;

                // Example: with a date and an author the result is the formatted date, a space,
                // the AT_03 label, a space and the author. With only an author it starts at the
                // label. With neither it stays empty.
                if (!string.IsNullOrEmpty(value.Author))
                    ArticleDateAndAuthor = ArticleDateAndAuthor + LabelProvider.Get("AT_03") + " " + value.Author;

                ArticleText = value.Content;
                ArticleHasVideoUrl = !String.IsNullOrEmpty(value.VideoUrl);
                ArticleHasImage = !string.IsNullOrEmpty(value.DetailImageUrl);
                ArticleHasCategory = !string.IsNullOrEmpty(value.Category);
                // This flag comes from the combined string, so it is true when only an author is
                // present too.
                ArticleHasDate = !string.IsNullOrEmpty(ArticleDateAndAuthor);
                ArticleHasSharingUrl = !string.IsNullOrEmpty(value.SharingUrl);
            }
        }

        string _ArticleCategory;
        public string ArticleCategory
        {
            get => _ArticleCategory;
            private set => Set(() => ArticleCategory, ref _ArticleCategory, value);
        }

        string _ArticleTitle;
        public string ArticleTitle
        {
            get => _ArticleTitle;
            private set => Set(() => ArticleTitle, ref _ArticleTitle, value);
        }


        /// <summary>
        /// return the date and author in the same label
        /// </summary>
        string _ArticleDateAndAuthor;
        public string ArticleDateAndAuthor
        {
            get => _ArticleDateAndAuthor;
            private set => Set(() => ArticleDateAndAuthor, ref _ArticleDateAndAuthor, value);
        }

        string _ArticleText;
        public string ArticleText
        {
            get => _ArticleText;
            private set => Set(() => ArticleText, ref _ArticleText, value);
        }

        bool _ArticleHasVideoUrl;
        public bool ArticleHasVideoUrl
        {
            get => _ArticleHasVideoUrl;
            private set => Set(() => ArticleHasVideoUrl, ref _ArticleHasVideoUrl, value);
        }

        bool _ArticleHasDate;
        public bool ArticleHasDate
        {
            get => _ArticleHasDate;
            private set => Set(() => ArticleHasDate, ref _ArticleHasDate, value);
        }

        bool _ArticleHasImage;
        public bool ArticleHasImage
        {
            get => _ArticleHasImage;
            private set => Set(() => ArticleHasImage, ref _ArticleHasImage, value);
        }

        bool _ArticleHasCategory;
        public bool ArticleHasCategory
        {
            get => _ArticleHasCategory;
            private set => Set(() => ArticleHasCategory, ref _ArticleHasCategory, value);
        }

        public string _ArticleImageUrl;
        public string ArticleImageUrl
        {
            get => _ArticleImageUrl;
            set => Set(() => ArticleImageUrl, ref _ArticleImageUrl, value);
        }

        bool _ArticleHasSharingUrl;
        public bool ArticleHasSharingUrl
        {
            get => _ArticleHasSharingUrl;
            private set => Set(() => ArticleHasSharingUrl, ref _ArticleHasSharingUrl, value);
        }

        /// <summary>
        /// Expects the top navigation entry's first parameter to be an ArticleDetails.
        /// </summary>
        internal void Init()
        {
            NavigationDescriptor _descriptor = NavigationViewModel.NavigationStack.LastOrDefault();
            ArticleDetails item = (ArticleDetails)_descriptor.Parameters[0];

            AnalyticsTagName = item?.Title;

            // An empty record clears the fields of any earlier article while the fetch runs.
            Article_Details = new ArticleDetails();
            // This is set after the reset because the Article_Details setter writes Title from the
            // record's Category, which the empty record leaves unset.
            Title = item.Category;

            // Only these two TypeIds start a fetch. Any other TypeId leaves the empty record on
            // screen.
            if (NavigationViewModel.NavigationStack.LastOrDefault().TypeId == "services_article_details")
                GetArticleDetails(item);

            if (NavigationViewModel.NavigationStack.LastOrDefault().TypeId == "tutorials_details")
                GetTutorialDetails(item);
        }

        /// <summary>
        /// Returns without navigating when no video id can be extracted from VideoUrl. Otherwise it
        /// opens the player modally, passing the id and the detail image URL.
        /// </summary>
        public void GoToYoutubePlayer()
        {
            var _id = HttpUtility.ExtractYoutubeVideoId(Article_Details.VideoUrl);

            if (string.IsNullOrWhiteSpace(_id))
                return;

            var _params = new object[2] { _id, Article_Details.DetailImageUrl };

            GoTo("youtube_player", NavigationType.Modal, "", _params);
        }

        /// <summary>
        /// Being async void, this can't be awaited. Results arrive only through the properties and
        /// the two events. The loading flag is cleared on success, on a null reply and on an
        /// exception.
        /// </summary>
        private async void GetArticleDetails(ArticleDetails item)
        {
            ArticleDetailsAreLoading = true;
            try
            {
                var article = await App.ConnectionHandler.GetArticleDetails(item);

                if (article != null)
                {
                    Article_Details = article;
                    SetImageViewHeight?.Invoke();
                }
                else
                {
                    ErrorHandler?.Invoke(ErrorTitile, NetworkErrorMessage);
                }

                ArticleDetailsAreLoading = false;
            }
            catch (Exception e)
            {
                ArticleDetailsAreLoading = false;
                Console.WriteLine($"Network error {e}");

                ErrorHandler?.Invoke(ErrorTitile, NetworkErrorMessage);
            }
        }

        /// <summary>
        /// Follows the same flow as GetArticleDetails, but calls the tutorial endpoint.
        /// </summary>
        private async void GetTutorialDetails(ArticleDetails item)
        {
            ArticleDetailsAreLoading = true;
            try
            {
                var article = await App.ConnectionHandler.GetTutorialArticleDetails(item);

                if (article != null)
                {
                    Article_Details = article;
                    SetImageViewHeight?.Invoke();
                }
                else
                {
                    ErrorHandler?.Invoke(ErrorTitile, NetworkErrorMessage);
                }

                ArticleDetailsAreLoading = false;
            }
            catch (Exception e)
            {
                ArticleDetailsAreLoading = false;
                Console.WriteLine($"Network error {e}");

                ErrorHandler?.Invoke(ErrorTitile, NetworkErrorMessage);
            }
        }

        public override void SendViewStateTrack(NavigationDescriptor navigationDescriptor)
        {
            base.SendViewStateTrack(navigationDescriptor);
        }

        public override string[] GetStateParameters()
        {
            return new string[] { AnalyticsTagName };
        }

    }
}
