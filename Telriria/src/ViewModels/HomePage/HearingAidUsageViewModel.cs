/*
 * Shows how many hours the hearing system was worn today against the stored target. The
 * constructor subscribes to pairing-state, daily-usage and target-change events, and every path
 * ends in Instance_DailyUsageUpdate. That method sets Hours, HoursPercent and IsFull in that
 * order, then raises UsageUpdatedValues. Usage is read only while the hearing system is connected,
 * and the side indicators are hidden otherwise. DetachEvents removes the three subscriptions.
 */
using System;
using System.Linq;
using Telriria.AdobeAnalytics;
using Telriria.Helpers;
using GalaSoft.MvvmLight.Command;
using Telriria.ViewModels.ControlCenter;

namespace Telriria.ViewModels.HomePage
{
    public class HearingAidUsageViewModel : RechargeableBaseViewModel
    {
        public System.Action UsageUpdatedValues;
        /// <summary>
        /// The left and right captions are empty unless IsCouple is true, so a single-device setup
        /// shows no side labels.
        /// </summary>
        public string TextLeft { get { if (!IsCouple) return ""; else return LabelProvider.Get("CC_03"); } }
        public string TextRight { get { if (!IsCouple) return ""; else return LabelProvider.Get("CC_04"); } }
        public HearingAidUsageViewModel()
        {
            SDKManagerPairingHelper.Instance.HelperStateChanged += Instance_HelperStateChanged;
            DailyUsageHelper.Instance.DailyUsageUpdate += Instance_DailyUsageUpdate;
            App.TargetUsageDidChange += App_TargetUsageDidChange;
            GoTOAppointmentRelayCommand = new RelayCommand(GoTOAppointment);
        }

        /// <summary>
        /// A changed target reruns the usage update, so the percent, IsFull and the recommendation
        /// label pick up the new RecommendedHours.
        /// </summary>
        void App_TargetUsageDidChange()
        {
            UpdateDailyUsage(SDKManagerPairingHelper.Instance.State);
        }

        void Instance_HelperStateChanged(SDKManagerPairingHelperState helperState)
        {
            this.Log($"HelperStateChanged {helperState}");
            ManageBatteryIndicator(helperState);
            UpdateDailyUsage(helperState);
        }

        /// <summary>
        /// When connected, each side's visibility comes from the base class checks; any other state
        /// hides both.
        /// </summary>
        void ManageBatteryIndicator(SDKManagerPairingHelperState helperState)
        {
            if (helperState == SDKManagerPairingHelperState.HearingSystemConnected)
            {
                this.HasLeft = GetLeftVisibility();
                this.HasRight = GetRightVisibility();
            }
            else
            {
                this.HasLeft = false;
                this.HasRight = false;
            }
        }

        /// <summary>
        /// Does nothing unless connected, so the last values stay in place while disconnected. If
        /// reading usage throws, the error is logged. A zero update is then pushed, but only when
        /// the percent is still 0, so the labels and IsFull get set at least once.
        /// </summary>
        void UpdateDailyUsage(SDKManagerPairingHelperState helperState)
        {
            if (helperState == SDKManagerPairingHelperState.HearingSystemConnected)
            {
                try
                {
                    var ius = DailyUsageHelper.Instance.DailyUsageInSeconds();
                    this.Instance_DailyUsageUpdate(ius);
                }
                catch (Exception ex)
                {
                    this.Log($"UpdateDailyUsage {ex}");
                    if (HoursPercent == 0)
                        this.Instance_DailyUsageUpdate(0);
                }
            }
        }

        /// <summary>
        /// Declared with new, so it hides the base Init, and a call through a base-typed reference
        /// runs only the base version. After base setup it syncs the indicators and usage with the
        /// current pairing state, because the constructor's subscriptions react only to events
        /// raised afterwards.
        /// </summary>
        public new void Init()
        {
            base.Init();
            ManageBatteryIndicator(SDKManagerPairingHelper.Instance.State);
            UpdateDailyUsage(SDKManagerPairingHelper.Instance.State);
        }

        void Instance_DailyUsageUpdate(double usageInSeconds)
        {
            this.Log($"usageInSeconds {usageInSeconds}");
            // Daily usage is expressed in seconds
            // Taking in count that 1 Hour = 3600 Seconds and 1 Minute = 60 
            Hours = DisplayHoursCalculation(usageInSeconds);
            // The percent is derived from the truncated display Hours, not from raw seconds, so
            // the bar and the number shown agree.
            HoursPercent = HoursPercentCalculator(Hours);
            // Compares the already-updated Hours, and its setter also rewrites
            // LabelProgressDescription.
            IsFull = Hours >= RecommendedHours;
            // Raised last, so listeners read all three updated values.
            UsageUpdatedValues?.Invoke();
        }

        /// <summary>
        /// Math.Round uses banker's rounding here, and the result is capped at 100. With a target
        /// of 8, 1.3 h gives 16.25 and so 16; 1.0 h gives 12.5 and so 12; 10 h gives 125, which is
        /// capped to 100.
        /// </summary>
        public static int HoursPercentCalculator(double hours)
        {
            return Math.Min(100, (int)Math.Round(hours / RecommendedHours * 100));
        }

        /// <summary>
        /// Truncates to one decimal hour rather than rounding. For 5000 s, 50000/3600 = 13.88 is
        /// floored to 13, giving 1.3 h; 5400 s gives exactly 1.5 h.
        /// </summary>
        public static double DisplayHoursCalculation(double usageInSeconds)
        {
            return Math.Floor((usageInSeconds * 10) / (60 * 60)) / 10;
        }

        /// <summary>
        /// Rounds the one-decimal hours to the nearest half hour, with midpoints away from zero.
        /// 1.3 h doubles to 2.6, rounds to 3 and gives 1.5; 1.2 h gives 2.4, which rounds to 2 and
        /// gives 1.0.
        /// </summary>
        public static double AnalyticsUsageCalculator(double usageInSeconds)
        {
            var number = DisplayHoursCalculation(usageInSeconds);
            return Math.Round(number * 2, MidpointRounding.AwayFromZero) / 2;
        }

        protected override void DetachEvents()
        {
            base.DetachEvents();
            SDKManagerPairingHelper.Instance.HelperStateChanged -= Instance_HelperStateChanged;
            DailyUsageHelper.Instance.DailyUsageUpdate -= Instance_DailyUsageUpdate;
            App.TargetUsageDidChange -= App_TargetUsageDidChange;
        }
        #region Localization

        // strings
        public string LabelTitle { get { return LabelProvider.Get("HP_06"); } }
        public string LabelHoursToday { get { return LabelProvider.Get("HP_07"); } }
        /// <summary>
        /// The target-hours placeholder is replaced with RecommendedHours, formatted by the current
        /// language formatter.
        /// </summary>
        string LabelRecommendation { get { return LabelProvider.Get("HP_17").Replace("{target_hours}", RecommendedHours.ToString(App.LanguageCodeProvider.Formatter)); } }
        string LabelReachedGoal { get { return LabelProvider.Get("HP_18"); } }

        /// <summary>
        /// Read from storage on every access, so there is no cached copy to refresh when the target
        /// changes.
        /// </summary>
        public static int RecommendedHours
        {
            get
            {
                return MyStorageManager.GetLastTargetUsage();
            }
        }

        string _LabelProgressDescription;
        public string LabelProgressDescription
        {
            get
            {
                return _LabelProgressDescription;
            }
            set
            {
                Set(() => LabelProgressDescription, ref _LabelProgressDescription, value);
            }
        }

        int _HoursPercent;
        public int HoursPercent
        {
            get
            {
                return _HoursPercent;
            }
            set
            {
                Set(() => HoursPercent, ref _HoursPercent, value);
            }
        }
        public int HoursPercentMax
        {
            get
            {
                return 100;
            }
        }

        double _Hours;
        public double Hours
        {
            get
            {
                return _Hours;
            }
            set
            {
                // SteppedHours derives from Hours, so its change is raised only when Hours
                // actually changed.
                var hasChanged = Set(() => Hours, ref _Hours, value);
                if (hasChanged)
                    this.RaisePropertyChanged("SteppedHours");
            }
        }
        public double SteppedHours
        {
            get
            {
                // Floors to the half hour below: 1.3 h gives 1.0, and 1.7 h gives 1.5.
                return Math.Floor(Hours * 2) / 2;
            }
        }

        bool _IsFull;
        public bool IsFull
        {
            get
            {
                return _IsFull;
            }
            set
            {
                // The description is reassigned on every set, even when IsFull is unchanged, so
                // the recommendation text follows a changed target.
                Set(() => IsFull, ref _IsFull, value);
                if (_IsFull)
                    LabelProgressDescription = LabelReachedGoal;
                else
                    LabelProgressDescription = LabelRecommendation;
            }
        }
        #endregion

        #region Commands

        public RelayCommand GoTOAppointmentRelayCommand { get; set; }

        /// <summary>
        /// Bound through GoTOAppointmentRelayCommand, which the constructor creates; it navigates
        /// to the nearby store list.
        /// </summary>
        public void GoTOAppointment()
        {
            GoTo("store_locator_nearby_stores_list");
        }

        #endregion
    }
}
