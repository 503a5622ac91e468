/*
 * Supplies the texts and the last saved hearing-aid position for the find-my-aid map screen, read
 * from HearingAidPositionTracker and the label provider. It also tracks the get-directions action
 * for analytics and provides an English ordinal-suffix helper.
 */
using LocationManager;
using GalaSoft.MvvmLight.Command;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.Providers;
using System;
using System.Globalization;
using System.Linq;
using Adobe_Action = Telriria.AdobeAnalytics.Action;

namespace Telriria.ViewModels
{
    public class FindMyAidMapViewModel : MyBaseViewModel
    {
        public FindMyAidMapViewModel()
        {
            Title = LabelProvider.Get("CC_31");
        }

        public string TitleString => LabelProvider.Get("FMA_06");
        
        public string TextString => LabelProvider.Get("FMA_07");
        
        public string ButtonTextString => LabelProvider.Get("FMA_08");

        public string MapDateTextString => "Posizione salvata il:";

        /// <summary>
        /// Falls back to a default-constructed coordinate when no location has been saved.
        /// </summary>
        public TelririaCoordinate telririaCoordinate => HearingAidPositionTracker.Instance.LastLocation?.Location ?? new TelririaCoordinate();

        /// <summary>
        /// Joins a label, the weekday and date formatted in the culture of the app's country code,
        /// a second label, and the time on a 24-hour invariant clock, with both date parts padded
        /// by spaces. Any exception, such as a missing saved location or an unknown country code,
        /// yields an empty string.
        /// </summary>
        public string LastTimeSaveCoordinate
        {
            get
            {
                try
                {
                    var dateWithDayAsTextInCurrentCulture =
                        $" {HearingAidPositionTracker.Instance.LastLocation.Timestamp.ToString("dddd, dd MMMM yyyy", new CultureInfo(App.LanguageCodeProvider.LanguageDescriptor.CountryCode))} ";

                    var timeStampFormatted = HearingAidPositionTracker.Instance.LastLocation.Timestamp.ToString(" HH:mm ", CultureInfo.InvariantCulture);
                    
                    return LabelProvider.Get("FMA_09") + dateWithDayAsTextInCurrentCulture + LabelProvider.Get("BA_64") + timeStampFormatted;
                }
                catch
                {
                    return "";
                }
            }
        }
        
        public void GotoMapTrack()
        {
            Adobe_Action.LocateMyDeviceGetDirection.Track(NavigationViewModel.NavigationStack.LastOrDefault());
        }
        
        /// <summary>
        /// The hundreds remainder is checked first, so 11, 12 and 13 (also 111 or 212) take "th".
        /// Otherwise the last digit decides: 1 gives "1st", 22 gives "22nd", 103 gives "103rd" and
        /// 14 gives "14th". Zero and negative numbers come back with no suffix.
        /// </summary>
        public static string AddOrdinal(int num)
        {
            if (num <= 0) return num.ToString();
    
            switch (num % 100)
            {
                case 11:
                case 12:
                case 13:
                    return num + "th";
            }

            switch (num % 10)
            {
                case 1:
                    return num + "st";
                case 2:
                    return num + "nd";
                case 3:
                    return num + "rd";
                default:
                    return num + "th";
            }
        }
    }
}
