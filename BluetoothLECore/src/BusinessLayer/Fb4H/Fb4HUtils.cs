/*
 * Converts between DateTime values and two fixed string formats: MMddyyyy for stored summary dates
 * and dd.MM.yyyy for the days and ranges of a week. It also groups stored Fb4H summaries into
 * Monday-to-Sunday VoiceActivityWeek objects. GetVoiceActivityWeeks parses each summary date and
 * buckets the summaries by a "year-week" key. It then fills each weekday from the summary that
 * falls on it and folds a week split by New Year into the previous year's 53rd week. Finally it
 * adds a current week with today marked. The configuration and data manager fields are filled from
 * the Autofac container only when GetLocalizedDate or IsValidDate runs, so they are null before
 * that.
 */
using Autofac;
using BluetoothLE.Core.BusinessLayer.DataStructures;
using BluetoothLE.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace BluetoothLE.Core.BusinessLayer.Fb4H
{
    public class Fb4HUtils
    {
        /// <summary>
        /// Format of Fb4HSummary.Date strings; e.g. "08302016" parses to 30 August 2016.
        /// </summary>
        public const string DateFormat = "MMddyyyy";
        /// <summary>
        /// Format of the day and range strings stored in VoiceActivityWeek; 30 August 2016 becomes
        /// "30.08.2016".
        /// </summary>
        public const string OvdDateFormat = "dd.MM.yyyy";
        /// <summary>
        /// Set only by ResolveContainerObjects, together with the field below, and re-resolved on
        /// each call that needs them.
        /// </summary>
        private IFoundationConfigurationManager _configurationManger;
        private IFb4HDataManager _fb4HDataManager;

        public DateTime GetDateObject(string dateString)
        {
            // With a null provider the current culture is used; a string that is not exactly eight
            // digits in MMddyyyy order, e.g. "8302016", throws FormatException.
            return DateTime.ParseExact(dateString, DateFormat, null);
        }
        public string GetDateString(DateTime dateObject)
        {
            // Inverse of GetDateObject; the time of day is dropped.
            return dateObject.ToString(DateFormat);
        }
        public DateTime GetOvdDateObject(string dateString)
        {
            // Throws FormatException unless the string matches dd.MM.yyyy exactly, as produced by
            // GetOvdDateString.
            return DateTime.ParseExact(dateString, OvdDateFormat, null);
        }
        public string GetOvdDateString(DateTime dateObject)
        {
            return dateObject.ToString(OvdDateFormat);
        }
        public string GetLocalizedDate(DateTime date, bool withYear)
        {
            // The configuration manager must be resolved before Language is read on the next line.
            ResolveContainerObjects();
            string d;
            // The culture is built anew on each call, so a changed language setting applies to the
            // next call without further setup.
            CultureInfo ci = new CultureInfo(GetCultureString(_configurationManger.Language));
            if (withYear)
            {
                // Weekday and month are abbreviated in the chosen culture; the withYear flag only
                // decides whether the four-digit year is appended.
                d = date.ToString("ddd, dd MMM yyyy", ci);
            }
            else
            {
                d = date.ToString("ddd, dd MMM", ci);
            }
            return d;
        }

        private void ResolveContainerObjects()
        {
            // Overwrites both manager fields with objects resolved from a new lifetime scope, so
            // the most recent call determines which instances the class uses.
            using (var scope = AutofacContainer.IoCContainer.BeginLifetimeScope())
            {
                _configurationManger = scope.Resolve<IFoundationConfigurationManager>();
                _fb4HDataManager = scope.Resolve<IFb4HDataManager>();
            }
        }

        private string GetCultureString(EnumLanguage lang)
        {
            string cultureString;
            // Maps each listed language to one specific culture name; any value not listed falls
            // back to en-US through the default branch.
            switch (lang)
            {
                case EnumLanguage.English:
                    cultureString = "en-US";
                    break;
                case EnumLanguage.German:
                    cultureString = "de-DE";
                    break;
                case EnumLanguage.ChineseS:
                    cultureString = "zh-CN";
                    break;
                case EnumLanguage.ChineseT:
                    cultureString = "zh-TW";
                    break;
                case EnumLanguage.Japanese:
                    cultureString = "ja-JP";
                    break;
                case EnumLanguage.Netherlands:
                    cultureString = "nl-NL";
                    break;
                case EnumLanguage.Italian:
                    cultureString = "it-IT";
                    break;
                case EnumLanguage.Spanish:
                    cultureString = "es-ES";
                    break;
                case EnumLanguage.French:
                    cultureString = "fr-FR";
                    break;
                case EnumLanguage.Norwegian:
                    cultureString = "nb-NO";
                    break;
                case EnumLanguage.Turkish:
                    cultureString = "tr-TR";
                    break;
                case EnumLanguage.Czech:
                    cultureString = "cs-CZ";
                    break;
                case EnumLanguage.Polish:
                    cultureString = "pl-PL";
                    break;
                case EnumLanguage.Portuguese:
                    cultureString = "pt-PT";
                    break;
                case EnumLanguage.Danish:
                    cultureString = "da-DK";
                    break;
                case EnumLanguage.Swedish:
                    cultureString = "sv-SE";
                    break;
                case EnumLanguage.Russian:
                    cultureString = "ru-RU";
                    break;
                case EnumLanguage.Korean:
                    cultureString = "ko-KR";
                    break;
                case EnumLanguage.Hungarian:
                    cultureString = "hu-HU";
                    break;
                default:
                    cultureString = "en-US";
                    break;
            }
            return cultureString;
        }
        /// <summary>
        /// Accepts a date that is not later than now and not earlier than the first stored summary;
        /// with no stored summary no date is accepted.
        /// </summary>
        public bool IsValidDate(DateTime date)
        {
            // The future check runs before the stored summaries are read, and it compares against
            // the full current time, so a date later today than now is rejected while an earlier
            // time today passes.
            ResolveContainerObjects();
            //verify that date is not future
            if ((DateTime.Compare(date, DateTime.Now)) > 0)
            {
                return false;
            }
            //verify that date is after first date
            IList<Fb4HSummary> fb4HSummaryFromDB = _fb4HDataManager.GetAllFb4HSummary();
            if (fb4HSummaryFromDB.Count == 0)
            {
                return false;
            }
            // Relies on the first stored summary being the earliest.
            DateTime lastDate = GetDateObject(fb4HSummaryFromDB[0].Date);
            // Summary dates carry no time, so lastDate is midnight and any time on that first day
            // passes; e.g. with a first summary of "08302016", 30.08.2016 10:00 is accepted and
            // 29.08.2016 23:59 is rejected. A malformed stored date throws FormatException here.
            if (DateTime.Compare(date, lastDate) < 0)
            {
                return false;
            }
            return true;
        }
        string GetWeekNumber(DateTime date)
        {
            // Week 1 is the week containing 1 January, with weeks starting Monday and counted in
            // the current culture's calendar, so late December can be week 53. For example, Monday
            // 31.12.2018 gives "2018-53" and Tuesday 01.01.2019 gives "2019-01". Week numbers
            // below 10 are zero-padded to two digits so the "53" and "01" suffix checks work.
            int weeknum = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
            if (weeknum < 10)
                return date.Year + "-0" + weeknum;
            else
                return date.Year + "-" + weeknum;
        }
        /// <summary>
        /// With null or empty input the result holds only the current week. Any exception, e.g. a
        /// malformed Date, makes the whole call return null instead of a partial list.
        /// </summary>
        public IList<VoiceActivityWeek> GetVoiceActivityWeeks(IList<Fb4HSummary> fb4HSummaryList)
        {
            try
            {
                IDictionary<string, VoiceActivityWeek> voiceActivityWeekMap = new Dictionary<string, VoiceActivityWeek>();
                if (fb4HSummaryList != null && fb4HSummaryList.Count > 0)
                {
                    IDictionary<string, IList<Fb4HSummary>> weeklyFb4HSummaryMap = new Dictionary<string, IList<Fb4HSummary>>();
                    for (int i = 0; i < fb4HSummaryList.Count; i++)
                    {
                        DateTime date = GetDateObject(fb4HSummaryList[i].Date);
                        System.String weekNo = GetWeekNumber(date);
                        // Appends to the list already stored for this week; a missing or empty
                        // list is replaced by a new list holding only this summary.
                        if (weeklyFb4HSummaryMap.ContainsKey(weekNo))
                        {
                            IList<Fb4HSummary> tempList = null;
                            weeklyFb4HSummaryMap.TryGetValue(weekNo, out tempList);
                            if (tempList != null && tempList.Count > 0)
                            {
                                tempList.Add(fb4HSummaryList[i]);
                            }
                            else
                            {
                                tempList = new List<Fb4HSummary> { fb4HSummaryList[i] };
                            }
                            weeklyFb4HSummaryMap[weekNo] = tempList;
                        }
                        else
                        {
                            weeklyFb4HSummaryMap.Add(weekNo, new List<Fb4HSummary> { fb4HSummaryList[i] });
                        }
                    }
                    IList<System.String> edgeWeeks = new List<System.String>();
                    foreach (var item in weeklyFb4HSummaryMap)
                    {
                        // Every summary in the bucket has the same key, so the first one's date
                        // yields the same Monday-to-Sunday range as any other.
                        VoiceActivityWeek week = CreateNewVoiceActivityWeek(GetDateObject(item.Value[0].Date));
                        foreach (Fb4HSummary fb in item.Value)
                        {
                            // The week counts as active if at least one of its summaries has a
                            // communication bar.
                            if (fb.IsCommunicationBarAvailable)
                            {
                                week.IsAnyVoiceActivityAvailable = true;
                            }
                            // Each summary overwrites its weekday's slot, so when two summaries
                            // share a date the later one in the input wins.
                            switch (GetDateObject(fb.Date).DayOfWeek)
                            {
                                case DayOfWeek.Monday:
                                    week.Monday.IsCommunicationBarAvailable = fb.IsCommunicationBarAvailable;
                                    week.Monday.CommunicationBar = fb.CommunicationBar;
                                    break;
                                case DayOfWeek.Tuesday:
                                    week.Tuesday.IsCommunicationBarAvailable = fb.IsCommunicationBarAvailable;
                                    week.Tuesday.CommunicationBar = fb.CommunicationBar;
                                    break;
                                case DayOfWeek.Wednesday:
                                    week.Wednesday.IsCommunicationBarAvailable = fb.IsCommunicationBarAvailable;
                                    week.Wednesday.CommunicationBar = fb.CommunicationBar;
                                    break;
                                case DayOfWeek.Thursday:
                                    week.Thursday.IsCommunicationBarAvailable = fb.IsCommunicationBarAvailable;
                                    week.Thursday.CommunicationBar = fb.CommunicationBar;
                                    break;
                                case DayOfWeek.Friday:
                                    week.Friday.IsCommunicationBarAvailable = fb.IsCommunicationBarAvailable;
                                    week.Friday.CommunicationBar = fb.CommunicationBar;
                                    break;
                                case DayOfWeek.Saturday:
                                    week.Saturday.IsCommunicationBarAvailable = fb.IsCommunicationBarAvailable;
                                    week.Saturday.CommunicationBar = fb.CommunicationBar;
                                    break;
                                case DayOfWeek.Sunday:
                                    week.Sunday.IsCommunicationBarAvailable = fb.IsCommunicationBarAvailable;
                                    week.Sunday.CommunicationBar = fb.CommunicationBar;
                                    break;
                            }
                        }
                        //This is for edge cases, where 1 week belongs to 2 separate years. Consider them as One week.
                        if (item.Key.EndsWith("53") || item.Key.EndsWith("01"))
                        {
                            // Any key ending in 53 or 01 is collected, including weeks that lie
                            // wholly within one year; MergeFirstAndLastWeek decides by comparing
                            // start dates.
                            edgeWeeks.Add(item.Key);
                        }
                        voiceActivityWeekMap[item.Key] = week;
                    }

                    //edge cases that merges two separate weeks as one.
                    if (edgeWeeks != null || edgeWeeks.Count > 0)
                    {
                        // The same dictionary instance is modified in place and returned.
                        voiceActivityWeekMap = MergeFirstAndLastWeek(voiceActivityWeekMap, edgeWeeks);
                    }
                }
                //verify if the current week
                System.String currentWeekNo = GetWeekNumber(DateTime.Now);
                // Adds an empty week for today when no summary fell in it, so a successful call
                // never returns an empty list.
                if (!voiceActivityWeekMap.ContainsKey(currentWeekNo))
                {
                    //create current week as blank, for future use
                    //even if fb4hsummary is blank this won't be null, so that we can detect the current week inside carousel
                    VoiceActivityWeek blankWeek = CreateNewVoiceActivityWeek(DateTime.Now);
                    voiceActivityWeekMap.Add(currentWeekNo, blankWeek);
                }

                //Setting the today's flag
                VoiceActivityWeek currentWeek = null;
                // The key is always present here, because it was added just above if missing.
                voiceActivityWeekMap.TryGetValue(currentWeekNo, out currentWeek);
                if (currentWeek != null)
                {
                    // SetTodayFlag changes the object in place and returns it, so the map keeps
                    // the same instance.
                    currentWeek = SetTodayFlag(currentWeek);
                    currentWeek.IsCurrentWeek = true;
                    voiceActivityWeekMap[currentWeekNo] = currentWeek;
                }
                // Values are copied in the dictionary's enumeration order, which is not sorted by
                // week.
                IList<VoiceActivityWeek> list = new List<VoiceActivityWeek>();
                foreach (var item in voiceActivityWeekMap.Values)
                {
                    list.Add(item);
                }
                return list;
            }
            catch (Exception)
            {
                return null;
            }
        }
        private VoiceActivityWeek SetTodayFlag(VoiceActivityWeek currentWeek)
        {
            // Uses the system clock rather than the week's own dates, so the flag only makes sense
            // on the current week; exactly one day is marked.
            switch (DateTime.Now.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    currentWeek.Monday.IsToday = true;
                    break;
                case DayOfWeek.Tuesday:
                    currentWeek.Tuesday.IsToday = true;
                    break;
                case DayOfWeek.Wednesday:
                    currentWeek.Wednesday.IsToday = true;
                    break;
                case DayOfWeek.Thursday:
                    currentWeek.Thursday.IsToday = true;
                    break;
                case DayOfWeek.Friday:
                    currentWeek.Friday.IsToday = true;
                    break;
                case DayOfWeek.Saturday:
                    currentWeek.Saturday.IsToday = true;
                    break;
                case DayOfWeek.Sunday:
                    currentWeek.Sunday.IsToday = true;
                    break;
            }
            return currentWeek;
        }
        private VoiceActivityWeek CreateNewVoiceActivityWeek(DateTime date)
        {
            // Fills all seven days with the dates of the Monday-to-Sunday week containing date and
            // clears all flags; e.g. Tuesday 30.08.2016 gives FromDate 29.08.2016 and ToDate
            // 04.09.2016.
            VoiceActivityWeek voiceActivityWeek = new VoiceActivityWeek();
            DateTime firstDay = this.FirstDayOfWeek(date);
            voiceActivityWeek.FromDate = GetOvdDateString(firstDay);
            voiceActivityWeek.ToDate = GetOvdDateString(this.LastDayOfWeek(date));
            voiceActivityWeek.Monday = new VoiceActivityDay { Date = GetOvdDateString(firstDay), IsToday = false };
            voiceActivityWeek.Tuesday = new VoiceActivityDay { Date = GetOvdDateString(firstDay.AddDays(1)), IsToday = false };
            voiceActivityWeek.Wednesday = new VoiceActivityDay { Date = GetOvdDateString(firstDay.AddDays(2)), IsToday = false };
            voiceActivityWeek.Thursday = new VoiceActivityDay { Date = GetOvdDateString(firstDay.AddDays(3)), IsToday = false };
            voiceActivityWeek.Friday = new VoiceActivityDay { Date = GetOvdDateString(firstDay.AddDays(4)), IsToday = false };
            voiceActivityWeek.Saturday = new VoiceActivityDay { Date = GetOvdDateString(firstDay.AddDays(5)), IsToday = false };
            voiceActivityWeek.Sunday = new VoiceActivityDay { Date = GetOvdDateString(firstDay.AddDays(6)), IsToday = false };
            voiceActivityWeek.IsAnyVoiceActivityAvailable = false;
            return voiceActivityWeek;
        }

        /// <summary>
        /// Merges the first week of a year into the 53rd week of the previous year, taking over the days that belong to the new year.
        /// </summary>
        /// <param name="voiceActivityWeekMap"></param>
        /// <param name="edgeWeeks">ex) 2017-53, 2018-01</param>
        /// <returns>The map with 2018-01 merged into 2017-53</returns>
        private IDictionary<string, VoiceActivityWeek> MergeFirstAndLastWeek(IDictionary<string, VoiceActivityWeek> voiceActivityWeekMap, IList<System.String> edgeWeeks)
        {
            IList<Int32> weekEdgeCases = new List<Int32>();
            if (edgeWeeks.Count > 0)
            {
                foreach (System.String week in edgeWeeks)
                {
                    // Only the year part of each key is kept, so "2018-53" and "2019-01" yield
                    // 2018 and 2019. Each year is then tried as the new year of a pair. A year
                    // that appears twice only repeats a check that no longer matches once its
                    // week-01 entry has been removed.
                    String[] weeks = week.Split('-');
                    weekEdgeCases.Add(Convert.ToInt32(weeks[0]));
                }
                ((List<Int32>)weekEdgeCases).Sort();
                foreach (Int32 year in weekEdgeCases)
                {
                    System.String week0 = year + "-01";
                    System.String week52 = (year-1) + "-53";
                    // Merges only when both weeks start on the same Monday. For example, "2018-53"
                    // and "2019-01" both start on 31.12.2018 and are merged. A full week 53 such
                    // as 25.12.2017 to 31.12.2017 differs from "2018-01", which starts on
                    // 01.01.2018, so both weeks are kept.
                    if (voiceActivityWeekMap.ContainsKey(week0) && voiceActivityWeekMap.ContainsKey(week52)
                        && voiceActivityWeekMap[week0].FromDate == voiceActivityWeekMap[week52].FromDate)
                    {
                        VoiceActivityWeek mergedWeek = new VoiceActivityWeek();
                        // mergedWeek is the 53rd-week object itself, so the assignments below
                        // modify that stored week directly.
                        mergedWeek = voiceActivityWeekMap[week52];
                        mergedWeek.IsAnyVoiceActivityAvailable = voiceActivityWeekMap[week0].IsAnyVoiceActivityAvailable || voiceActivityWeekMap[week52].IsAnyVoiceActivityAvailable;
                        // Takes each day whose date lies in the new year from the week-01 object,
                        // while days still in the old year keep the 53rd week's data. In the
                        // example, Monday 31.12.2018 stays from 2018-53 and Tuesday through Sunday
                        // come from 2019-01.
                        if (GetOvdDateObject(voiceActivityWeekMap[week0].Monday.Date).Year == year)
                        {
                            mergedWeek.Monday = voiceActivityWeekMap[week0].Monday;
                        }
                        if (GetOvdDateObject(voiceActivityWeekMap[week0].Tuesday.Date).Year == year)
                        {
                            mergedWeek.Tuesday = voiceActivityWeekMap[week0].Tuesday;
                        }
                        if (GetOvdDateObject(voiceActivityWeekMap[week0].Wednesday.Date).Year == year)
                        {
                            mergedWeek.Wednesday = voiceActivityWeekMap[week0].Wednesday;
                        }
                        if (GetOvdDateObject(voiceActivityWeekMap[week0].Thursday.Date).Year == year)
                        {
                            mergedWeek.Thursday = voiceActivityWeekMap[week0].Thursday;
                        }
                        if (GetOvdDateObject(voiceActivityWeekMap[week0].Friday.Date).Year == year)
                        {
                            mergedWeek.Friday = voiceActivityWeekMap[week0].Friday;
                        }
                        if (GetOvdDateObject(voiceActivityWeekMap[week0].Saturday.Date).Year == year)
                        {
                            mergedWeek.Saturday = voiceActivityWeekMap[week0].Saturday;
                        }
                        if (GetOvdDateObject(voiceActivityWeekMap[week0].Sunday.Date).Year == year)
                        {
                            mergedWeek.Sunday = voiceActivityWeekMap[week0].Sunday;
                        }
                        // Removing the week-01 entry leaves the merged week once, under the old
                        // year's key.
                        voiceActivityWeekMap.Remove(week0);
                        voiceActivityWeekMap[week52] = mergedWeek;
                    }
                }
            }
            return voiceActivityWeekMap;
        }

        /// <summary>
        /// One week starts from Monday, Tuesday,...
        /// </summary>
        /// <param name="date"> example 08/30/2016</param>
        /// <returns> First day of the week</returns>
        public DateTime FirstDayOfWeek(DateTime date)
        {
            int fdow = (int)DayOfWeek.Monday;
            int currow = (int)date.DayOfWeek;
            // Sunday counts as 7 instead of 0, so it belongs to the week that began the previous
            // Monday; e.g. Sunday 04.09.2016 gives an offset of 1 - 7 = -6, i.e. Monday
            // 29.08.2016, and Tuesday 30.08.2016 gives 1 - 2 = -1.
            if (date.DayOfWeek == DayOfWeek.Sunday)
                currow = 7;
            int offset = fdow - currow;
            // AddDays keeps the time of day of the input date.
            return date.AddDays(offset);
        }
        /// <summary>
        /// One week starts from Monday, Tuesday,...
        /// </summary>
        /// <param name="date"></param>
        /// <returns>Last day of the week</returns>
        public DateTime LastDayOfWeek(DateTime date)
        {
            // Gives the Sunday of the same week, keeping the input's time of day.
            return FirstDayOfWeek(date).AddDays(6);
        }
    }
}
