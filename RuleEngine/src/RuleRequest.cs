/*
 * Holds one request's input values and exposes them in the forms rules compare against: dates as
 * decimal milliseconds since the Unix epoch, booleans as lowercase strings and the current weekday
 * as an English name. Every derived property carries JsonIgnore, so Json.NET reads and writes only
 * the raw values.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;

namespace RuleEngine
{
    public class RuleRequest
    {
        public virtual DateTime TodayDate { get; set; }
        public virtual DateTime OnboardingCompletionDate { get; set; }
        public virtual DateTime FittingDate { get; set; }
        public virtual DateTime DateOfNextUpcomingAppointmentDate { get; set; }

        public virtual string FormFactor { get; set; }
        public virtual string AppLocation { get; set; }
        public virtual string HomeCountry { get; set; }
        public virtual string ConnectionType { get; set; }

        public virtual bool ProgramChangedWithinAppBool { get; set; }
        public virtual bool HearingDirectionChangedWithinAppBool { get; set; }
        public virtual bool BassChangedWithinAppBool { get; set; }
        public virtual bool TrebleChangedWithinAppBool { get; set; }
        public virtual bool NoiseChangedWithinAppBool { get; set; }
        public virtual bool WindChangedWithinAppBool { get; set; }
        public virtual bool VolumeChangedWithinAppBool { get; set; }

        public virtual string ArticleTagging { get; set; }

        public virtual decimal MeanDailyUsage { get; set; }

        /// <summary>
        /// Computed from TodayDate on each read; because GetMilliseconds drops the time of day, any
        /// moment on the same day gives the same value.
        /// </summary>
        [JsonIgnore]
        public decimal Today => (decimal)GetMilliseconds(TodayDate);
        [JsonIgnore]
        public decimal OnboardingCompletion => (decimal)GetMilliseconds(OnboardingCompletionDate);
        [JsonIgnore]
        public decimal Fitting => (decimal)GetMilliseconds(FittingDate);
        [JsonIgnore]
        public decimal DateOfAppointment => (decimal)GetMilliseconds(DateOfNextUpcomingAppointmentDate);
        /// <summary>
        /// Only TodayDate's year and month matter here; the copied time parts vanish when
        /// GetMilliseconds takes the date.
        /// </summary>
        [JsonIgnore]
        public decimal FirstDayOfMonth => (decimal)GetMilliseconds(new DateTime(TodayDate.Year, TodayDate.Month, 1, TodayDate.Hour, TodayDate.Minute, TodayDate.Second, TodayDate.Millisecond, DateTimeKind.Utc));
        
        [JsonIgnore]
        public string DayOfWeek
        {
            get
            {
                // An unset TodayDate yields an empty string instead of a day name.
                if (TodayDate == DateTime.MinValue)
                    return "";

                // The fixed en-US culture gives English names such as "Monday" whatever the
                // machine's culture is.
                return TodayDate.ToString("dddd", CultureInfo.CreateSpecificCulture("en-US"));
            }
        }

        /// <summary>
        /// bool.ToString gives "True" or "False"; lowering it gives "true" or "false" for string
        /// comparison.
        /// </summary>
        [JsonIgnore]
        public string ProgramChangedWithinApp => ProgramChangedWithinAppBool.ToString().ToLower();

        [JsonIgnore]
        public string HearingDirectionChangedWithinApp => HearingDirectionChangedWithinAppBool.ToString().ToLower();

        [JsonIgnore]
        public string BassChangedWithinApp => BassChangedWithinAppBool.ToString().ToLower();

        [JsonIgnore]
        public string TrebleChangedWithinApp => TrebleChangedWithinAppBool.ToString().ToLower();

        [JsonIgnore]
        public string NoiseChangedWithinApp => NoiseChangedWithinAppBool.ToString().ToLower();

        [JsonIgnore]
        public string WindChangedWithinApp => WindChangedWithinAppBool.ToString().ToLower();

        [JsonIgnore]
        public string VolumeChangedWithinApp => VolumeChangedWithinAppBool.ToString().ToLower();

        public RuleRequest() { }

        /// <summary>
        /// Counts from midnight of the date part, e.g. 2 January 1970 gives 86,400,000. DateTime
        /// subtraction ignores Kind, so a local date is measured as if it were UTC, and earlier
        /// dates give negative values.
        /// </summary>
        private long GetMilliseconds(DateTime datetime)
        {
            return (long)(datetime.Date - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }
    }
}
