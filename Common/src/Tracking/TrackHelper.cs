/*
 * Acts as the central gateway for analytics. It formats common values as strings and forwards
 * pages, events, user-profile values and custom dimensions to the ITracker registered with
 * Singleton. Every forwarding call goes through GetTracker, which returns NullTracker.Tracker
 * while user tracking is disabled or no tracker is registered, so calls are dropped until
 * IsUserTrackingEnabled is set to true. The real tracker's Initialize runs once, on the first
 * access that reaches it.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Common.Tracking
{
    public static class TrackHelper
    {
        static TrackHelper()
        {
            // Tracking starts disabled, so this first GetTracker call returns the null tracker and
            // does not initialize the registered one.
            Init();
        }

        #region Track Utilities

        private static bool _demoMode = false;

        /// <summary>
        /// This is only a stored flag; setting it does not change which tracker GetTracker returns.
        /// </summary>
        public static bool DemoMode
        {
            get { return _demoMode; }
            set { _demoMode = value; }
        }

        /// <summary>
        /// Converts a boolean to a string
        /// </summary>
        public static string BoolToString(bool status)
        {
            return status ? "True" : "False";
        }

        /// <summary>
        /// Compares to integer values to see if the value increased or decreased
        /// </summary>
        public static string IncreaseDecrease(int oldValue, int newValue)
        {
            // Equal values count as an increase: (3, 3) gives "Increase", and (5, 2) gives
            // "Decrease".
            return oldValue <= newValue ? "Increase" : "Decrease";
        }

        /// <summary>
        /// Converts a bool to a program type
        /// </summary>
        public static string ProgramType(bool favorite)
        {
            return !favorite ? "Standard" : "Favorite";
        }

        #endregion

        #region Tracker Creation

        /// <summary>
        /// Ensures that ITracker.Initialize is called at most once.
        /// </summary>
        private static bool _InitializedTracker;

        private static bool _IsTrackingEnabled;

        public static bool IsUserTrackingEnabled
        {
            get { return _IsTrackingEnabled; }
            set
            {
                _IsTrackingEnabled = value;
                // Passing true bypasses the enabled check, so turning tracking off still reaches
                // the real tracker and tells it the user opted out.
                GetTracker(true).SetOptedIn(_IsTrackingEnabled);
            }
        }

        public const string CustomDimensionValueEnabled = "Enabled";
        
        public const string CustomDimensionValueDisabled = "Disabled";

        public const string CustomDimensionValueDemo = "Demo";

        public const string CustomDimensionValueActive = "Active";

        public const string CustomDimensionValueMixin = "Mixin";

        public const string CustomDimensionValueWatch = "Watch";

        public const string CustomDimensionValueSmartPhone = "SmartPhone";

        public const string UserProfileHI = "Hearing Aid Connected";

        public const string UserProfileFW = "Firmware version";

        public const string UserProfileFavorites = "Number of Favorites";

        public const string UserProfileTSG = "Number of TSG enabled programs";

        public static void Init()
        {
            GetTracker();
        }
        private static ITracker GetTracker(bool directAccessToTracker = false)
        {
            var tracker = Singleton.GetSingleton<ITracker>();
            // The non-short-circuit | evaluates both operands; either an enabled user or a direct
            // request lets the registered tracker through.
            if (IsUserTrackingEnabled | directAccessToTracker)
            {
                if (tracker == null)
                    return NullTracker.Tracker;

                if (!_InitializedTracker)
                {
                    tracker.Initialize();
                    _InitializedTracker = true;
                }
            }
            else
                return NullTracker.Tracker;

            return tracker;
        }

        #endregion

        #region Convenience methods

        public static void Event(string category, string activityType, string attrib = null, Dictionary<string, string> label = null, string sourceDimension = CustomDimensionValueSmartPhone)
        {
            // Sets the Watch dimension to the source value before sending, so each event carries
            // the source passed in, which is SmartPhone by default.
            GetTracker().SetCustomDimension(sourceDimension, UserDimension.Watch);
            GetTracker().Event(category, activityType, attrib, label);
        }

        public static void Page(string page)
        {
            GetTracker().Page(page);
        }

        public static void SetCostumerDimension(string val, UserDimension dimension)
        {
            GetTracker().SetCustomDimension(val, dimension);
        }

        public static void SetUserProfile(string val, string attrib)
        {
            GetTracker().SetUserProfile(val, attrib);
        }

        public static string GetLine(Dictionary<string, string> dictionary)
        {
            if (dictionary == null)
                return null;

            var stringBuilder = new StringBuilder();
            foreach (var element in dictionary)
                stringBuilder.Append(element.Key).Append(":").Append(element.Value).Append(',');

            // Joins the entries as key:value pairs separated by commas, so {a:1, b:2} gives
            // "a:1,b:2"; an empty dictionary gives an empty string, and TrimEnd drops the last
            // separator.
            return stringBuilder.ToString().TrimEnd(new[] { ',' });
        }

        #endregion
    }
}
