/*
 * Serves a fixed in-memory data set through the same repository interface as the database-backed
 * store. The constructor seeds three daily summaries and three weeks of voice-activity bars, and
 * the getters hand those collections back. Save and delete calls report a count but change
 * nothing, and the day-count check does nothing, so callers only ever see what the constructor
 * built. The summary list and the calculation-details object are static and shared by all
 * instances, while the week list belongs to each instance. Seeding depends on a helper resolved
 * from the global Autofac container, so that container must be built before an instance is
 * created.
 */
using System;
using System.Collections.Generic;
using Autofac;
using BluetoothLE.Core.BusinessLayer.DataStructures;
using BluetoothLE.Core.BusinessLayer.Fb4H;
using Foundation.Core.BusinessLayer.Configuration;

namespace BluetoothLE.Core.DataAccessLayer
{
    public class Fb4HDataDemoRepository : IFb4HDataRepository
    {
        /// <summary>
        /// Static, so every instance reads and appends to the same list. Each constructor run adds
        /// three more entries, so a second instance would leave six records with Ids 0 to 2
        /// repeated.
        /// </summary>
        private static readonly IList<Fb4HSummary> _fb4hSummaryList = new List<Fb4HSummary>();
        /// <summary>
        /// One default-constructed object, shared by all instances and returned for any date.
        /// </summary>
        private static readonly Fb4HCalculationDetails _fb4HCalculationDetails = new Fb4HCalculationDetails();
        /// <summary>
        /// Null until ResolveContainerObjects runs; both init methods call into it.
        /// </summary>
        private Fb4HUtils _fb4hUtils;
        /// <summary>
        /// Per instance, unlike the summary list, so each instance builds and returns its own three
        /// weeks.
        /// </summary>
        private IList<VoiceActivityWeek> _voiceActivityWeeks = new List<VoiceActivityWeek>();

        /// <summary>
        /// The call order matters. InitDemoFb4HSummaryRecords resolves _fb4hUtils, and
        /// InitVoiceActivtyWeeks uses it without resolving, so swapping the two calls would throw a
        /// NullReferenceException.
        /// </summary>
        public Fb4HDataDemoRepository()
        {
            InitDemoFb4HSummaryRecords();
            InitVoiceActivtyWeeks();
        }
        /// <summary>
        /// Deletes nothing and reports zero removed items; the shared object stays as it is.
        /// </summary>
        public int DeleteAllFb4HCalculationDetails()
        {
            return 0;
        }

        /// <summary>
        /// Deletes nothing and reports zero removed items, so later reads still return the seeded
        /// summaries.
        /// </summary>
        public int DeleteAllFb4HSummary()
        {
            return 0;
        }

        /// <summary>
        /// Returns the shared static list itself, not a copy, so a change made by one caller is
        /// seen by every instance and every later call.
        /// </summary>
        public IList<Fb4HSummary> GetAllFb4HSummary()
        {
            return _fb4hSummaryList;
        }

        /// <summary>
        /// The date is ignored; every date, including one with no summary, gets the same shared
        /// object.
        /// </summary>
        public Fb4HCalculationDetails GetFb4HCalculationDetails(string date)
        {
            return _fb4HCalculationDetails;
        }

        /// <summary>
        /// Scans the list in order and returns the first record whose Date string equals the
        /// argument exactly, or null when none does. The caller must use the format produced by
        /// GetDateString; for example, GetDateString(DateTime.Today) on the day the instance was
        /// built returns the record with Id 2.
        /// </summary>
        public Fb4HSummary GetFb4HSummary(string date)
        {
            foreach (var summary in _fb4hSummaryList)
                if (summary.Date.Equals(date))
                    return summary;
            return null;
        }

        /// <summary>
        /// Reports one saved item but stores nothing, and the defaultItem flag has no effect.
        /// </summary>
        public int SaveFb4HCalculationDetails(Fb4HCalculationDetails fb4HCalculationDetails, bool defaultItem = false)
        {
            return 1;
        }

        /// <summary>
        /// Reports one saved item but stores nothing, so the list keeps only the seeded records.
        /// </summary>
        public int SaveFb4HSummary(Fb4HSummary fb4HSummary, bool defaultItem = false)
        {
            return 1;
        }

        /// <summary>
        /// Has no effect; nothing is counted or trimmed.
        /// </summary>
        public void CheckFb4HDaysCount()
        {
        }

        /// <summary>
        /// Returns this instance's list itself, holding three weeks in oldest-first order.
        /// </summary>
        public IList<VoiceActivityWeek> GetVoiceActivityWeeks()
        {
            return _voiceActivityWeeks;
        }

        /// <summary>
        /// Resolves Fb4HUtils from the static AutofacContainer.IoCContainer inside a short lifetime
        /// scope that ends with the using block, while the resolved object stays in the field.
        /// </summary>
        private void ResolveContainerObjects()
        {
            using (var scope = AutofacContainer.IoCContainer.BeginLifetimeScope())
            {
                _fb4hUtils = scope.Resolve<Fb4HUtils>();
            }
        }

        /// <summary>
        ///     Initialize the dummy FB4H records in the list for the demo mode
        /// </summary>
        private void InitDemoFb4HSummaryRecords()
        {
            // Must run before any _fb4hUtils call below.
            ResolveContainerObjects();
            // Dates come from DateTime.Today when the constructor runs: the day before yesterday,
            // yesterday and today at that moment. They do not move if the instance lives past
            // midnight.
            var date = new Fb4HSummary
            {
                Id = 0,
                Date = _fb4hUtils.GetDateString(DateTime.Today.AddDays(-2)),
                AveragedB = 32,
                MaximumdB = 90,
                Low = 40,
                Moderate = 30,
                High = 40,
                UsageTimeCounter = 675,
                ListeningEffort = EnumListeningEffortLevel.Level4,
                IsListeningEffortAvailable = true,
                Mean1 = 2,
                Mean2 = 4,
                Mean3 = 6,
                Mean4 = 8,
                Mean5 = 10,
                Mean6 = 52,
                Mean7 = 16,
                Mean8 = 18,
                Mean9 = 20,
                Mean10 = 82,
                Mean11 = 26,
                Mean12 = 28,
                Mean13 = 30,
                Mean14 = 32,
                Mean15 = 36,
                Mean16 = 68,
                Mean17 = 46,
                Mean18 = 50,
                Mean19 = 52,
                Mean20 = 60,
                Mean21 = 64,
                Mean22 = 80,
                Mean23 = 90,
                Mean24 = 80,
                Mean25 = 64,
                Mean26 = 60,
                Mean27 = 56,
                Mean28 = 50,
                Mean29 = 46,
                Mean30 = 68,
                Mean31 = 36,
                Mean32 = 32,
                Mean33 = 30,
                Mean34 = 28,
                Mean35 = 82,
                Mean36 = 18,
                Mean37 = 16,
                Mean38 = 14,
                Mean39 = 52,
                Mean40 = 10,
                Mean41 = 8,
                Mean42 = 6,
                Mean43 = 4,
                Mean44 = 4,
                Mean45 = 2,
                Mean46 = 2,
                Mean47 = 10,
                Mean48 = 20
            };
            // Records are added oldest first, so list order matches Id order 0, 1, 2.
            _fb4hSummaryList.Add(date);

            // Yesterday's record uses the same 48 Mean fields as the first record with a few
            // values changed, for example Mean6 of 41 instead of 52.
            date = new Fb4HSummary
            {
                Id = 1,
                Date = _fb4hUtils.GetDateString(DateTime.Today.AddDays(-1)),
                AveragedB = 44,
                MaximumdB = 82,
                Low = 25,
                Moderate = 35,
                High = 50,
                UsageTimeCounter = 570,
                ListeningEffort = EnumListeningEffortLevel.Level2,
                IsListeningEffortAvailable = true,
                Mean1 = 2,
                Mean2 = 4,
                Mean3 = 6,
                Mean4 = 8,
                Mean5 = 10,
                Mean6 = 41,
                Mean7 = 16,
                Mean8 = 18,
                Mean9 = 20,
                Mean10 = 82,
                Mean11 = 26,
                Mean12 = 28,
                Mean13 = 30,
                Mean14 = 32,
                Mean15 = 36,
                Mean16 = 68,
                Mean17 = 14,
                Mean18 = 50,
                Mean19 = 52,
                Mean20 = 60,
                Mean21 = 23,
                Mean22 = 80,
                Mean23 = 7,
                Mean24 = 80,
                Mean25 = 64,
                Mean26 = 60,
                Mean27 = 56,
                Mean28 = 50,
                Mean29 = 46,
                Mean30 = 68,
                Mean31 = 36,
                Mean32 = 32,
                Mean33 = 15,
                Mean34 = 28,
                Mean35 = 82,
                Mean36 = 18,
                Mean37 = 16,
                Mean38 = 14,
                Mean39 = 52,
                Mean40 = 10,
                Mean41 = 8,
                Mean42 = 6,
                Mean43 = 4,
                Mean44 = 4,
                Mean45 = 2,
                Mean46 = 2,
                Mean47 = 10,
                Mean48 = 20
            };
            _fb4hSummaryList.Add(date);

            // Today's record, which GetFb4HSummary finds when given today's date string.
            date = new Fb4HSummary
            {
                Id = 2,
                Date = _fb4hUtils.GetDateString(DateTime.Today),
                AveragedB = 36,
                MaximumdB = 84,
                Low = 20,
                Moderate = 20,
                High = 60,
                UsageTimeCounter = 555,
                ListeningEffort = EnumListeningEffortLevel.Level5,
                IsListeningEffortAvailable = true,
                Mean1 = 82,
                Mean2 = 4,
                Mean3 = 6,
                Mean4 = 8,
                Mean5 = 10,
                Mean6 = 20,
                Mean7 = 16,
                Mean8 = 18,
                Mean9 = 20,
                Mean10 = 82,
                Mean11 = 26,
                Mean12 = 28,
                Mean13 = 30,
                Mean14 = 32,
                Mean15 = 36,
                Mean16 = 68,
                Mean17 = 14,
                Mean18 = 50,
                Mean19 = 52,
                Mean20 = 60,
                Mean21 = 23,
                Mean22 = 80,
                Mean23 = 7,
                Mean24 = 80,
                Mean25 = 64,
                Mean26 = 60,
                Mean27 = 5,
                Mean28 = 50,
                Mean29 = 46,
                Mean30 = 68,
                Mean31 = 83,
                Mean32 = 29,
                Mean33 = 15,
                Mean34 = 28,
                Mean35 = 82,
                Mean36 = 18,
                Mean37 = 16,
                Mean38 = 14,
                Mean39 = 52,
                Mean40 = 10,
                Mean41 = 8,
                Mean42 = 6,
                Mean43 = 4,
                Mean44 = 4,
                Mean45 = 2,
                Mean46 = 2,
                Mean47 = 10,
                Mean48 = 2
            };
            _fb4hSummaryList.Add(date);
        }

        /// <summary>
        ///     Initialize the week object  for the demo mode
        /// </summary>
        private void InitVoiceActivtyWeeks()
        {
            // The three sample dates are 21, 14 and 7 days before DateTime.Now, so weeks are added
            // oldest first, and none is marked as the current week.
            var weekDate = DateTime.Now.AddDays(-21);
            // FromDate and ToDate come from FirstDayOfWeek and LastDayOfWeek of the sample date,
            // formatted by GetOvdDateString. The per-day Date strings are left empty, and every
            // day has a bar.
            var thisWeek = new VoiceActivityWeek
            {
                FromDate = _fb4hUtils.GetOvdDateString(_fb4hUtils.FirstDayOfWeek(weekDate)),
                ToDate = _fb4hUtils.GetOvdDateString(_fb4hUtils.LastDayOfWeek(weekDate)),
                IsAnyVoiceActivityAvailable = true,
                IsCurrentWeek = false,
                Monday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 33},
                Tuesday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 55},
                Wednesday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 97},
                Thursday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 20},
                Friday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 69},
                Saturday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 45},
                Sunday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 30}
            };
            _voiceActivityWeeks.Add(thisWeek);

            // Stepping back by whole weeks keeps the weekday, so each sample date is exactly seven
            // days after the previous one.
            weekDate = DateTime.Now.AddDays(-14);
            thisWeek = new VoiceActivityWeek
            {
                FromDate = _fb4hUtils.GetOvdDateString(_fb4hUtils.FirstDayOfWeek(weekDate)),
                ToDate = _fb4hUtils.GetOvdDateString(_fb4hUtils.LastDayOfWeek(weekDate)),
                IsAnyVoiceActivityAvailable = true,
                IsCurrentWeek = false,
                Monday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 20},
                Tuesday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 10},
                Wednesday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 30},
                Thursday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 70},
                Friday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 50},
                Saturday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 40},
                Sunday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 90}
            };
            _voiceActivityWeeks.Add(thisWeek);

            // The newest sample date, seven days back, gives the last entry in the list.
            weekDate = DateTime.Now.AddDays(-7);
            thisWeek = new VoiceActivityWeek
            {
                FromDate = _fb4hUtils.GetOvdDateString(_fb4hUtils.FirstDayOfWeek(weekDate)),
                ToDate = _fb4hUtils.GetOvdDateString(_fb4hUtils.LastDayOfWeek(weekDate)),
                IsAnyVoiceActivityAvailable = true,
                IsCurrentWeek = false,
                Monday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 56},
                Tuesday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 80},
                Wednesday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 15},
                Thursday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 35},
                Friday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 90},
                Saturday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 25},
                Sunday = new VoiceActivityDay {Date = "", IsCommunicationBarAvailable = true, CommunicationBar = 40}
            };
            // After this add the list holds three weeks, which GetVoiceActivityWeeks returns
            // unchanged.
            _voiceActivityWeeks.Add(thisWeek);
        }
    }
}
