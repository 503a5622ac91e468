/*
 * Defines daily usage records: two SQLite tables and two plain objects for voice activity by week
 * and day. One table keeps per-Date operation-timer values and minute counts split into windless
 * and wind-noise situations; the other keeps a day's levels, percentages, usage counter and 48
 * mean values. The summary's [Ignore] properties are computed from stored columns on each get and
 * are not persisted. The week object groups seven day objects and builds its title from its two
 * date strings.
 */
using SQLite;
using System;

namespace BluetoothLE.Core.BusinessLayer.DataStructures
{
    [Table("Fb4HCalculationDetails")]
    public class Fb4HCalculationDetails
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Date is a plain string, so sorting or comparing rows by it is textual, not
        /// chronological.
        /// </summary>
        public String Date { get; set; }
        public int FirstKnownOpTimer { get; set; }
        public int LastKnownOpTimer { get; set; }
        public int PreviousDayOpTimerGap { get; set; }
        public int NextDayOpTimerGap { get; set; }
        /// <summary>
        /// Windless and wind-noise totals sit beside their six per-situation splits; nothing here
        /// checks that the splits add up to the totals.
        /// </summary>
        public int WindlessMinutes { get; set; }
        public int WindnoiseMinutes { get; set; }
        public int WindlessSpeechInQuietMinutes { get; set; }
        public int WindlessSpeechInNoiseMinutes { get; set; }
        public int WindlessNoiseMinutes { get; set; }
        public int WindlessMusicMinutes { get; set; }
        public int WindlessCarMinutes { get; set; }
        public int WindlessQuietMinutes { get; set; }
        public int WindnoiseSpeechInQuietMinutes { get; set; }
        public int WindnoiseSpeechInNoiseMinutes { get; set; }
        public int WindnoiseNoiseMinutes { get; set; }
        public int WindnoiseMusicMinutes { get; set; }
        public int WindnoiseCarMinutes { get; set; }
        public int WindnoiseQuietMinutes { get; set; }
    }

    /// <summary>
    /// Properties marked [Ignore] are left out of the Fb4HSummary table and rebuilt from stored
    /// columns.
    /// </summary>
    [Table("Fb4HSummary")]
    public class Fb4HSummary
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        #region Public Properties

        /// <summary>
        /// Returns a new 48-element array ordered Mean1 to Mean48 on every get, so writing into the
        /// array never changes the properties.
        /// </summary>
        [Ignore]
        public int[] BarValues
        {
            get
            {
                return new int[]{Mean1,Mean2,Mean3,Mean4,Mean5,Mean6,Mean7,Mean8,Mean9,Mean10,Mean11,Mean12,
                    Mean13,Mean14,Mean15,Mean16,Mean17,Mean18,Mean19,Mean20,Mean21,Mean22,Mean23,Mean24,
                    Mean25,Mean26,Mean27,Mean28,Mean29,Mean30,Mean31,Mean32,Mean33,Mean34,Mean35,Mean36,
                    Mean37,Mean38,Mean39,Mean40,Mean41,Mean42,Mean43,Mean44,Mean45,Mean46,Mean47,Mean48};
            }
        }

        public String Date { get; set; }

        /// <summary>
        /// 0 - 120 (d[A SPL])
        /// </summary>
        public int AveragedB { get; set; }

        /// <summary>
        /// 0 - 120 (d[A SPL])
        /// </summary>
        public int MaximumdB { get; set; }

        /// <summary>
        /// percent of time in low situation
        /// </summary>
        public int Low { get; set; }

        /// <summary>
        /// percent of time in moderate situation
        /// </summary>
        public int Moderate { get; set; }

        /// <summary>
        /// percent of time in high situation
        /// </summary>
        public int High { get; set; }

        /// <summary>
        /// 0 - 288 (min)
        /// </summary>
        public int UsageTimeCounter { get; set; }
        /// <summary>
        /// Formats UsageTimeCounter minutes as two-digit hours and minutes; for example 125 gives
        /// 125/60 = 2 and 125%60 = 5, so "02h : 05m", and the top of the documented range, 288,
        /// gives "04h : 48m".
        /// </summary>
        [Ignore]
        public String UsageTime
        {
            get
            {
                String usageTime = String.Empty;
                // Zero or negative counts return the fixed zero text, so the padding below only
                // ever sees positive values.
                if (UsageTimeCounter <= 0)
                    return "00h : 00m";
                int usageTimeCounter = UsageTimeCounter;
                // Single-digit hours get a leading zero; 10 or more hours are appended as they
                // are.
                if ((usageTimeCounter / 60) < 10)
                    usageTime += "0";
                usageTime += (usageTimeCounter / 60);
                usageTime += "h : ";
                // The remainder is always below 60, so after this padding the minutes are always
                // exactly two digits.
                if ((usageTimeCounter % 60) < 10)
                    usageTime += "0";
                usageTime += (usageTimeCounter % 60);
                usageTime += "m";
                return usageTime;
            }
        }
        public EnumListeningEffortLevel ListeningEffort { get; set; }
        /// <summary>
        /// The flag is stored apart from the value, so a zero or default ListeningEffort alone does
        /// not show whether data was present.
        /// </summary>
        public Boolean IsListeningEffortAvailable { get; set; }

        /// <summary>
        /// 0 ~ 48 (BAR)
        /// </summary>
        public int CommunicationBar { get; set; }
        public Boolean IsCommunicationBarAvailable { get; set; }

        /// <summary>
        /// Mean1 to Mean48 are separate columns because the table stores scalar properties;
        /// BarValues exposes them as one array.
        /// </summary>
        public int Mean1 { get; set; }
        public int Mean2 { get; set; }
        public int Mean3 { get; set; }
        public int Mean4 { get; set; }
        public int Mean5 { get; set; }
        public int Mean6 { get; set; }
        public int Mean7 { get; set; }
        public int Mean8 { get; set; }
        public int Mean9 { get; set; }
        public int Mean10 { get; set; }
        public int Mean11 { get; set; }
        public int Mean12 { get; set; }
        public int Mean13 { get; set; }
        public int Mean14 { get; set; }
        public int Mean15 { get; set; }
        public int Mean16 { get; set; }
        public int Mean17 { get; set; }
        public int Mean18 { get; set; }
        public int Mean19 { get; set; }
        public int Mean20 { get; set; }
        public int Mean21 { get; set; }
        public int Mean22 { get; set; }
        public int Mean23 { get; set; }
        public int Mean24 { get; set; }
        public int Mean25 { get; set; }
        public int Mean26 { get; set; }
        public int Mean27 { get; set; }
        public int Mean28 { get; set; }
        public int Mean29 { get; set; }
        public int Mean30 { get; set; }
        public int Mean31 { get; set; }
        public int Mean32 { get; set; }
        public int Mean33 { get; set; }
        public int Mean34 { get; set; }
        public int Mean35 { get; set; }
        public int Mean36 { get; set; }
        public int Mean37 { get; set; }
        public int Mean38 { get; set; }
        public int Mean39 { get; set; }
        public int Mean40 { get; set; }
        public int Mean41 { get; set; }
        public int Mean42 { get; set; }
        public int Mean43 { get; set; }
        public int Mean44 { get; set; }
        public int Mean45 { get; set; }
        public int Mean46 { get; set; }
        public int Mean47 { get; set; }
        public int Mean48 { get; set; }

        #endregion Public Properties
    }

    /// <summary>
    /// Not a table: it has no Table attribute and uses public fields, and each day field stays null
    /// until assigned.
    /// </summary>
    public class VoiceActivityWeek
    {

        #region Public Fields

        public String FromDate;
        public Boolean IsAnyVoiceActivityAvailable;
        public Boolean IsCurrentWeek;
        public String ToDate;
        public VoiceActivityDay Monday;
        public VoiceActivityDay Tuesday;
        public VoiceActivityDay Wednesday;
        public VoiceActivityDay Thursday;
        public VoiceActivityDay Friday;
        public VoiceActivityDay Saturday;
        public VoiceActivityDay Sunday;

        #endregion Public Fields

        #region Public Properties

        public String OVDWeekTitleString
        {
            // Joins the two dates with " - ", so "A" and "B" give "A - B"; a null date adds
            // nothing, since C# string concatenation treats null as empty.
            get { return FromDate + " - " + ToDate; }
        }

        #endregion Public Properties
    }

    public class VoiceActivityDay
    {

        #region Public Fields

        public String Date;
        /// <summary>
        /// Tells whether CommunicationBar holds a value, since the int defaults to zero either way.
        /// </summary>
        public Boolean IsCommunicationBarAvailable;
        public int CommunicationBar;
        public Boolean IsToday;

        #endregion Public Fields
    }
}
