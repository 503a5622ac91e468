/*
 * Handles the three outcomes of the app rating popup. Each choice writes a cloud log item (vote
 * OK, vote KO or dismiss), and the two votes are also tracked in analytics. A negative vote or a
 * dismiss postpones the popup, while a positive vote stores a RatingAppStore record. Opening the
 * store and the contact page is left to handlers of the GoToStore and GoToContactUS events, except
 * on Android, where the store page is opened directly.
 */
using System;
using Telriria.AdobeAnalytics;
using Telriria.Helpers;
using Telriria.LogTracker.Entities.Cloud;
using Telriria.MVVM;
using Telriria.NavigationModel;
using Telriria.ViewModels.Base;
using Xamarin.Essentials;

namespace Telriria.ViewModels.HomePage
{
    public class RatingAppViewModel : MyBaseViewModel
    {
        public event System.Action GoToStore;
        public event System.Action GoToContactUS;

        public string TitleString
        {
            get
            {
                return LabelProvider.Get("AR_01");
            }
        }
        public string SubtitleString
        {
            get
            {
                return LabelProvider.Get("AR_02");
            }
        }
        public string KoButtontext
        {
            get
            {
                return LabelProvider.Get("AR_03");
            }
        }
        public string OkButtontext
        {
            get
            {
                return LabelProvider.Get("AR_04");
            }
        }

        public string AppStoreID = "1304240953";
        /// <summary>
        /// Taken from the running app's package name, so the store link points at this app's own
        /// listing.
        /// </summary>
        public string AppPackage
        {
            get
            {
                return AppInfo.PackageName;
            }
        }

        /// <summary>
        /// Built directly with only a Destination and shared by the action tracking and the
        /// view-state tracking.
        /// </summary>
        public NavigationDescriptor navigationDescriptor = new NavigationDescriptor() { Destination = "rating_app_popup" };

        public void NotEnjoyingAction()
        {
            AdobeAnalytics.Action.RateAppNotEnjoying.Track(navigationDescriptor);

            var item = LogTracker.Entities.Cloud.CloudLogItem.CreateItem(LogItemType.rating_app_vote);
            item.RatingGiven = "KO";
            item.Log();

            // The popup is postponed before GoToContactUS is raised, so the postponement happens
            // whatever the handler then does.
            RatingAppStoreHelper.Instance.PostponeShowAppRatingPopup();
            GoToContactUS?.Invoke();
        }

        public void TrackPopupVisualization()
        {
            SendViewStateTrack(navigationDescriptor);
        }

        public void CloseRatingPopup()
        {
            var item = LogTracker.Entities.Cloud.CloudLogItem.CreateItem(LogItemType.rating_app_dismiss);
            // A dismiss records an empty rating, which keeps it apart from the OK and KO votes.
            item.RatingGiven = "";
            item.Log();

            RatingAppStoreHelper.Instance.PostponeShowAppRatingPopup();
        }

        public void EnjoyingAction()
        {
            // Stored first, before tracking and logging; unlike the other two paths, this one does
            // not postpone the popup.
            MyStorageManager.SetShowedAppRatingPopup(new RatingAppStore(true));
            AdobeAnalytics.Action.RateAppEnjoying.Track(navigationDescriptor);

            var item = LogTracker.Entities.Cloud.CloudLogItem.CreateItem(LogItemType.rating_app_vote);
            item.RatingGiven = "OK";
            item.Log();

            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                try
                {
                    // Tries the market scheme first, which Android hands to the store app. On an
                    // exception it logs the error and falls back to the web store page over HTTP.
                    Browser.OpenAsync(new Uri($"market://details?id={AppPackage}"), BrowserLaunchMode.SystemPreferred);
                }
                catch (Exception exception)
                {
                    this.Log(exception.ToString());
                    Browser.OpenAsync(new Uri($"http://play.google.com/store/apps/details?id={AppPackage}"), BrowserLaunchMode.SystemPreferred);
                }
            }
            else
            {
                // On other platforms, opening the store is left to whoever handles GoToStore.
                GoToStore?.Invoke();
            }
        }
    }
}
