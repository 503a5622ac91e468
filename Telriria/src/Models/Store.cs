/*
 * Store data as returned by the store service, with its nested JSON types and the display strings
 * the store screens use. Most properties map JSON keys directly. The Display properties choose
 * between two sources for the same data: flat fields such as PhoneNumber1, Email, OpeningTime and
 * ShortDescription, or lists such as Phones, Emails, OpeningTimes and Contents.
 * ConditionalLogicProvider.Logics.ShouldUseSyleVoAPI decides which list fields are read for
 * descriptions and hours. OpeningTimeDisplayText is computed once and cached, and
 * OpeningTimeFormatDate builds its HTML with one line per weekday.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Telriria.Helpers;
using Telriria.Providers;
using Telriria.ViewModels;
using Newtonsoft.Json;

namespace Telriria.Models
{
    [Serializable]
    public class Store
    {
        /// <summary>
        /// Monday-first week used to lay out opening hours; position i (0 to 6) is matched to
        /// OpeningTime.dayOfWeek i + 1, so 1 is Monday and 7 is Sunday.
        /// </summary>
        static readonly DayOfWeek[] EMEAWeekDays = new DayOfWeek[] 
        {
            DayOfWeek.Monday,
            DayOfWeek.Tuesday,
            DayOfWeek.Wednesday,
            DayOfWeek.Thursday,
            DayOfWeek.Friday,
            DayOfWeek.Saturday,
            DayOfWeek.Sunday,
        };

        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        [JsonProperty("longitude")]
        public double Longitude { get; set; }

        [JsonProperty("country")]
        public string CountryCode { get; set; }

        [JsonProperty("shopNumber")]
        public string ShopNumber { get; set; }

        [JsonProperty("shopName")]
        public string ShopName { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("cap")]
        public string Cap { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("province")]
        public string Province { get; set; }

        [JsonProperty("shortProvince")]
        public string ShortProvince { get; set; }

        [JsonProperty("normalizedProvince")]
        public string NormalizedProvince { get; set; }

        [JsonProperty("enabled")]
        public bool Enabled { get; set; }

        [JsonProperty("locale")]
        public string Locale { get; set; }

        /// <summary>
        /// The flag as sent, turned into a bool by its converter; OnLineBookingStatus gives the
        /// effective value.
        /// </summary>
        [JsonProperty("onLineBookingStatus")]
        [JsonConverter(typeof(JsonConverters.BooleanJsonConverter))]
        public bool IsOnLineBookingStatus { get; set; }

        /// <summary>
        /// A configuration switch that forces call-me-back overrides the server value and makes
        /// this false.
        /// </summary>
        public bool OnLineBookingStatus
        {
            get
            {
                if (AppConfigurationExtensions.BookAnAppForceCallMeBack())
                {
                    return false;
                }

                return IsOnLineBookingStatus;
            }
        }

        [JsonProperty("phoneNumber1")]
        public string PhoneNumber1 { get; set; }

        [JsonProperty("phoneNumber2")]
        public string PhoneNumber2 { get; set; }

        [JsonProperty("phoneInfo1")]
        public string PhoneInfo1 { get; set; }

        [JsonProperty("phoneInfo2")]
        public string PhoneInfo2 { get; set; }

        [JsonProperty("emails")]
        public List<Email> Emails { get; set; }

        [JsonProperty("phones")]
        public List<Phone> Phones { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("openingTime")]
        public string OpeningTime { get; set; }

        [JsonProperty("generalInfo")]
        public string GeneralInfo { get; set; }

        [JsonProperty("htmlTitle")]
        public string ShorTitle { get; set; }

        [JsonProperty("shortName")]
        public string ShortName { get; set; }

        [JsonProperty("htmlDescription")]
        public string ShortDescription { get; set; }

        [JsonProperty("services")]
        public List<Service> Services { get; set; }

        [JsonProperty("openingTimes")]
        public List<OpeningTime> OpeningTimes { get; set; }

        [JsonProperty("contents")]
        public List<Content> Contents { get; set; }

        [JsonProperty("coreAcctNum")]
        public string CoreAcctNum { get; set; }

        [JsonProperty("address4")]
        public string Address4 { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("ophrs")]
        public string Ophrs { get; set; }

        [JsonProperty("syclenetEnabled")]
        public string SyclenetEnabled { get; set; }

        [JsonProperty("syclenetHomestore")]
        public string SyclenetHomestore { get; set; }

        [JsonProperty("storeHoursComments")]
        public string StoreHoursComments { get; set; }

        [JsonProperty("landmarkDirections")]
        public string LandmarkDirections { get; set; }

        [JsonProperty("languageSpanish")]
        public string LanguageSpanish { get; set; }

        [JsonProperty("languageChinese")]
        public string LanguageChinese { get; set; }

        [JsonProperty("languageFrench")]
        public string LanguageFrench { get; set; }

        [JsonProperty("LanguageOther")]
        public string LanguageOther { get; set; }

        [JsonProperty("yellowButton")]
        public string YellowButton { get; set; }

        [JsonProperty("greenButtonLink")]
        public string GreenButtonLink { get; set; }

        [JsonProperty("localWebsite")]
        public string LocalWebsite { get; set; }

        [JsonProperty("franchiseEmail")]
        public string FranchiseEmail { get; set; }

        [JsonProperty("regionCode")]
        public string RegionCode { get; set; }

        [JsonProperty("regionCodeDescr")]
        public string RegionCodeDescr { get; set; }

        [JsonProperty("areaCode")]
        public string AreaCode { get; set; }

        [JsonProperty("areaCodeDescr")]
        public string AreaCodeDescr { get; set; }

        [JsonProperty("nationalTvNumber")]
        public string NationalTvNumber { get; set; }

        [JsonProperty("urbanicity")]
        public string Urbanicity { get; set; }

        [JsonProperty("timeZone")]
        public string TimeZone { get; set; }

        /// <summary>
        /// ClinicId, ParentcoId and Distance are skipped by JSON, so they stay null or 0 after
        /// deserialization until code sets them.
        /// </summary>
        [JsonIgnore]
        public string ClinicId { get; set; }

        [JsonIgnore]
        public string ParentcoId { get; set; }

        [JsonIgnore]
        public double Distance { get; set; }

        /// <summary>
        /// Two-line address: street first, then postal code and city separated by a space; the
        /// store detail variant below separates them with a comma.
        /// </summary>
        public string DisplayAddressForListOfStores => Address + ",\n" + Cap + " " + City;

        /// <summary>
        /// Uses ShortDescription, read from htmlDescription, whenever it is not null, even if
        /// empty. Otherwise it takes the first content entry with a welcome message and reads
        /// textSyleVo or text according to the API mode. Null if Contents is null or has no such
        /// entry.
        /// </summary>
        public string DisplayDescription
        {
            get
            {
                if (ShortDescription != null)
                {
                    return ShortDescription;
                }
                else
                {
                    if (ConditionalLogicProvider.Logics.ShouldUseSyleVoAPI)
                    {
                        return Contents?.FirstOrDefault(x => x.welcome_msg != null)?.welcome_msg?.textSyleVo;
                    }
                    else
                    {
                        return Contents?.FirstOrDefault(x => x.welcome_msg != null)?.welcome_msg?.text;
                    }
                }
            }
        }

        public string DisplayAddressForStoreDetail => Address + ",\n" + Cap + ", " + City;

        /// <summary>
        /// Falls back to the SL_15 label when the name is blank or is the literal text null in any
        /// letter case.
        /// </summary>
        public string DisplayStoreName => string.IsNullOrWhiteSpace(ShopName) || ShopName.ToLower() == "null" ? App.LabelProvider.Get("SL_15") : ShopName;
        /// <summary>
        /// Prefers the flat Email field. Otherwise it takes the first visible entry in Emails,
        /// using its Address or, if that is null, its email field. Null when nothing fits.
        /// </summary>
        public string DisplayEmail
            {
                get
                {
                    if (string.IsNullOrEmpty(this.Email))
                    {
                        return Emails?.FirstOrDefault(x => x.Visible)?.Address ?? Emails?.FirstOrDefault(x => x.Visible)?.email;
                    }

                    return this.Email;
                }
            }


        /// <summary>
        /// Cache for OpeningTimeDisplayText; a blank value means it has not been computed.
        /// </summary>
        private string _OpeningTimeDisplayText;
        /// <summary>
        /// The raw OpeningTime string wins over the OpeningTimes list. Once a non-blank text is
        /// stored, later changes to either source no longer show. If both sources are empty, the
        /// result is null and the check runs again on the next read.
        /// </summary>
        public string OpeningTimeDisplayText
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_OpeningTimeDisplayText))
                {
                    if (!string.IsNullOrWhiteSpace(OpeningTime))
                    {
                        _OpeningTimeDisplayText = OpeningTime;
                    }
                    else if (OpeningTimes != null && OpeningTimes.Any())
                    {
                        _OpeningTimeDisplayText = OpeningTimeFormatDate(ConditionalLogicProvider.Logics.ShouldUseSyleVoAPI);
                    }
                }

                return _OpeningTimeDisplayText;

            }
        }

        /// <summary>
        /// PhoneNumber1 first. Otherwise the first phone that is both visible and primary, then any
        /// visible phone, then null.
        /// </summary>
        public string DisplayPhones =>
            string.IsNullOrEmpty(PhoneNumber1)
            ? (Phones?.FirstOrDefault(x => x.Visible && x.Primary) ?? Phones?.FirstOrDefault(x => x.Visible))?.PhoneNumber
            : PhoneNumber1;

        /// <summary>
        /// Builds an HTML fragment with one line per weekday from Monday to Sunday, each ending
        /// with &lt;br /&gt;, including days with no entries. A Monday with entries 09:00-12:30 and
        /// 15:00-19:00 yields Monday: 09:00 - 12:30 / 15:00 - 19:00&lt;br /&gt;, with the day name
        /// from the app's language formatter.
        /// </summary>
        private string OpeningTimeFormatDate(bool ShouldUseSyleVoAPI)
        {
            string openingTimeString = "";
            for (int day = 0; day < EMEAWeekDays.Length; day++)
            {
                DayOfWeek weekDay = EMEAWeekDays[day];
                // dayOfWeek is 1-based with Monday as 1, which is why it is compared with day + 1.
                List<OpeningTime> dayOpeningTimes = OpeningTimes.FindAll(x => x.dayOfWeek == day + 1);

                foreach (var orario in dayOpeningTimes)
                {
                    string startDate;
                    string endDate;
                    if (ShouldUseSyleVoAPI)
                    {
                        // Times in this mode come as 24-hour HH:mm and are shown in 12-hour form
                        // with the current culture's AM/PM marker, so 14:30 becomes 02:30 PM under
                        // an English culture. If either value fails to parse, the error is logged
                        // and both raw strings are shown.
                        try
                        {
                            startDate = DateTime.ParseExact(orario.startTime, "HH:mm", null).ToString("hh:mm tt");
                            endDate = DateTime.ParseExact(orario.endTime, "HH:mm", null).ToString("hh:mm tt");
                        }
                        catch (Exception ex)
                        {
                            this.Log(ex.ToString());
                            startDate = orario.startTime;
                            endDate = orario.endTime;
                        }
                    }
                    else
                    {
                        // The other mode shows startDate and endDate exactly as sent.
                        startDate = orario.startDate;
                        endDate = orario.endDate;
                    }

                    // An entry shows a label instead of times in three cases. Status 2 gives
                    // SL_17. Status 0, or a blank start or end with any status other than 2, gives
                    // SL_16. Any other status with both values present shows start - end.
                    string itemValue = string.IsNullOrWhiteSpace(startDate) || string.IsNullOrWhiteSpace(endDate) ||
                                       orario.openingStatus == 0 ||
                                       orario.openingStatus == 2
                            ? orario.openingStatus == 2
                                ? App.LabelProvider.Get("SL_17")
                                : App.LabelProvider.Get("SL_16")
                            : startDate + " - " + endDate;

                    string separator;
                    // Only the first entry of a day gets the day name and a colon; later ones are
                    // joined with a slash.
                    if (dayOpeningTimes.IndexOf(orario) == 0)
                    {
                        separator = App.LanguageCodeProvider.Formatter.DateTimeFormat.GetDayName(weekDay) + ":";
                    }
                    else
                    {
                        separator = " /";
                    }

                    openingTimeString += $"{separator} {itemValue}";
                }

                openingTimeString += "<br />";
            }

            return openingTimeString;
        }
    }

    [Serializable]
    public class StoreDetailsModel
    {
        [JsonProperty("stores")]
        public List<Store> Stores { get; set; }
    }

    [Serializable]
    public class OpeningTime
    {
        /// <summary>
        /// Runs 1 to 7 with Monday first, as Store.OpeningTimeFormatDate reads it; openingStatus 0
        /// and 2 mark entries shown as labels rather than hours.
        /// </summary>
        public int dayOfWeek { get; set; }

        public string startDate { get; set; }

        public string endDate { get; set; }

        public int openingStatus { get; set; }

        public string text { get; set; }

        public string startTime { get; set; }

        public string endTime { get; set; }

    }

    [Serializable]
    public class ExceptionTime
    {
        public string day { get; set; }

        public int openingStatus { get; set; }

        public string text { get; set; }
    }

    [Serializable]
    public class WelcomeMsg
    {
        /// <summary>
        /// The two keys differ only in letter case; Store.DisplayDescription reads textSyleVo when
        /// ShouldUseSyleVoAPI is set and text otherwise.
        /// </summary>
        [JsonProperty("contentValue")]
        public string text { get; set; }

        [JsonProperty("contentvalue")]
        public string textSyleVo { get; set; }
    }

    [Serializable]
    public class Content
    {
        [JsonProperty("welcome_msg")]
        public WelcomeMsg welcome_msg { get; set; }
    }

    [Serializable]
    public class Email
    {
        /// <summary>
        /// Store.DisplayEmail reads Address and falls back to email when Address is null.
        /// </summary>
        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("email")]
        public string email { get; set; }

        [JsonProperty("visible")]
        public bool Visible { get; set; }
    }

    [Serializable]
    public class Phone
    {
        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("phoneInfo")]
        public string PhoneInfo { get; set; }

        /// <summary>
        /// Store.DisplayPhones prefers a phone that is both Primary and Visible and ignores entries
        /// that are not Visible.
        /// </summary>
        [JsonProperty("primary")]
        public bool Primary { get; set; }

        [JsonProperty("visible")]
        public bool Visible { get; set; }
    }

    [Serializable]

    public class Service
    {
        [JsonProperty("serviceTypeName")]
        public string ServiceTypeName { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }
    }

    /// <summary>
    /// Place suggestion row. Although it derives from ObservableObject, its auto-properties raise
    /// no PropertyChanged events when set.
    /// </summary>
    public class AutoCompleteResultModel : GalaSoft.MvvmLight.ObservableObject
    {
        public AutoCompleteResultModel()
        {
        }

        public string Suggestion
        {
            get; set;
        }

        public string Place_id { get; set; }
    }
}
