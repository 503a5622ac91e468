/*
 * Decides when to ask for an app-store rating, using one stored RatingAppStore record. A missing
 * record, or one from another app version, is replaced with a fresh one and no popup is shown,
 * which starts a new 14-day wait. After that the popup is due only when more than 14 days have
 * passed, the user has not rated and fewer than two showings are counted.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Telriria.Helpers
{
    public class RatingAppStoreHelper
    {
        private static readonly Lazy<RatingAppStoreHelper> lazy = new Lazy<RatingAppStoreHelper> (() => new RatingAppStoreHelper());
        public static RatingAppStoreHelper Instance => lazy.Value;

        public bool ShouldAppearAppRatingPopup()
        {
            RatingAppStore currentStoreApp = MyStorageManager.GetShowedAppRatingPopup();
            if(currentStoreApp == null || currentStoreApp?.Appversion != AppInfo.Version.ToString())
            {
                MyStorageManager.SetShowedAppRatingPopup(new RatingAppStore(false));
                return false;
            }
            else
            {
                // Example: a record last shown 15 days ago with showTimes 1 and Rated false
                // returns true; the same record with showTimes 2 returns false.
                if(!ArePassedTwoWeekFromLastSeen(currentStoreApp.lastShowedTime))
                {
                    return false;
                }

                if(currentStoreApp.Rated || currentStoreApp.showTimes >= 2)
                {
                    if (currentStoreApp.Appversion == AppInfo.Version.ToString())
                    {
                        return false; // already showed for this app version
                    }
                }
                else
                {
                    return true;
                }
                return true;
            }
        }

        /// <summary>
        /// Expects a stored record, such as the one ShouldAppearAppRatingPopup writes. Each call
        /// restarts the 14-day wait and counts one more showing.
        /// </summary>
        public void PostponeShowAppRatingPopup()
        {
            RatingAppStore currentStoreApp = MyStorageManager.GetShowedAppRatingPopup();
            currentStoreApp.lastShowedTime = DateTime.Now;
            currentStoreApp.showTimes += 1;
            MyStorageManager.SetShowedAppRatingPopup(currentStoreApp);
        }

        private bool ArePassedTwoWeekFromLastSeen(DateTime lastShowedTime)
        {
            return (DateTime.Now - lastShowedTime).TotalDays > 14;
        }
    }

    public class RatingAppStore
    {

        public bool Rated;
        public DateTime lastShowedTime;
        public string Appversion;
        public int showTimes;
        public RatingAppStore(bool rated)
        {
            lastShowedTime = DateTime.Now;
            Appversion = AppInfo.Version.ToString();
            Rated = rated;
        }
    }
}
