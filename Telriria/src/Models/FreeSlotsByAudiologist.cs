/*
 * Builds per-audiologist views of free appointment slots grouped by calendar day. Both From
 * overloads run on the thread pool and fill a dictionary keyed by employee, plus an
 * Employee.NoPreference entry that gathers all slots. They then pad every list with empty days
 * over the requested window and link each day to the next later day that has slots. Days are keyed
 * by midnight ticks in sorted dictionaries, and slots sit in sorted sets.
 */
namespace Telriria.Models
{
    using System.Linq;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    public class FreeSlotsByAudiologist
    {
        public Dictionary<Employee, AudiologistAvailabilityList> Availability { get; private set; }

        private FreeSlotsByAudiologist()
        {
            Availability = new Dictionary<Employee, AudiologistAvailabilityList>();
        }

        /// <summary>
        /// This returns the employee's list or creates and stores an empty one, using the Employee
        /// type's equality as the key.
        /// </summary>
        private AudiologistAvailabilityList GetAvailabilityByAudiologist(Employee employee)
        {
            AudiologistAvailabilityList value;

            if (Availability.ContainsKey(employee))
                value = Availability[employee];
            else
            {
                value = new AudiologistAvailabilityList();
                Availability[employee] = value;
            }
            return value;
        }

        /// <summary>
        /// Each day's slots go into the NoPreference entry through UnionWith and also into the
        /// entry of each slot's own employee. Slots that compare equal are kept once per day.
        /// </summary>
        public static Task<FreeSlotsByAudiologist> From(List<AudiologistAvailabilityModel> response, DateTime startDate, int numberOfDays)
        {
            return Task<FreeSlotsByAudiologist>.Run(() =>
            {
                var result = new FreeSlotsByAudiologist();
                foreach (var dayResponse in response)
                {
                    var list = result.GetAvailabilityByAudiologist(Employee.NoPreference);
                    var availabilityForDate = list.GetAvailabilityByDay(dayResponse.Day);
                    availabilityForDate.Slots.UnionWith(dayResponse.Slots);
                    foreach (var slot in dayResponse.Slots)
                    {
                        var employeeList = result.GetAvailabilityByAudiologist(slot.Employee);
                        var employeeAvailabilityForDate = employeeList.GetAvailabilityByDay(dayResponse.Day);
                        employeeAvailabilityForDate.Slots.Add(slot);

                    }
                }
                foreach (var resultAvailability in result.Availability)
                {
                    var availability = resultAvailability.Value;
                    AddEmptyDates(availability, startDate, numberOfDays);
                }
                CalculateNextAvailability(result);
                return result;
            });
 
        }

        /// <summary>
        /// Each store's slots are grouped under its EmployeeInfo, and a later store with an equal
        /// EmployeeInfo replaces the earlier entry. NoPreference is grouped from the slots of all
        /// stores together.
        /// </summary>
        public static Task<FreeSlotsByAudiologist> From(List<StoreUS> availabilityModelList, DateTime startDate, int numberOfDays)
        {
            return Task<FreeSlotsByAudiologist>.Run(() =>
            {
                var result = new FreeSlotsByAudiologist();

                var allSlots = new List<BaseSlot>();
                foreach (var storeWithAvailability in availabilityModelList)
                {
                    var availability = GroupByDay(storeWithAvailability.Slots.ToList());
                    allSlots.AddRange(storeWithAvailability.Slots);
                    AddEmptyDates(availability, startDate, numberOfDays);
                    result.Availability[storeWithAvailability.EmployeeInfo] = availability;
                }
                var noPreference = GroupByDay(allSlots);
                AddEmptyDates(noPreference, startDate, numberOfDays);
                result.Availability[Employee.NoPreference] = noPreference;
                CalculateNextAvailability(result);
                return result;
            });
        }

        /// <summary>
        /// Keys iterate in ascending order, so the first later key that has slots is the nearest
        /// one. For example, with Mon empty, Tue 2 slots, Wed empty and Thu 1 slot: Mon gives Tue,
        /// Tue gives Thu, Wed gives Thu, and Thu keeps 0 ticks, which is DateTime.MinValue.
        /// </summary>
        private static void CalculateNextAvailability(FreeSlotsByAudiologist result)
        {
            foreach (var el in result.Availability.Values)
            {
                foreach (var date in el.SlotsByDate.Keys)
                {
                    long nextDateTicks = 0;
                    foreach (var candidateDate in el.SlotsByDate.Keys)
                    {
                        if (candidateDate > date && el.SlotsByDate[candidateDate].Slots.Count > 0)
                        {
                            nextDateTicks = candidateDate;
                            break;
                        }
                    }
                    el.SlotsByDate[date].NextAvailability = new DateTime(nextDateTicks);
                }
            }
        }

        /// <summary>
        /// Slots are bucketed by the midnight ticks of their StartTime, and a bucket is created the
        /// first time its day appears.
        /// </summary>
        private static AudiologistAvailabilityList GroupByDay<T>(List<T> slots) where T : BaseSlot
        {
            var list = new AudiologistAvailabilityList();
            foreach (T slot in slots)
            {
                BaseSlot baseSlot = (BaseSlot)(object)slot;

                if (!list.SlotsByDate.ContainsKey(baseSlot.StartTime.Date.Ticks))
                    list.SlotsByDate[baseSlot.StartTime.Date.Ticks] = new AvailabilityForDate();
                AvailabilityForDate availabilityForDate = list.SlotsByDate[baseSlot.StartTime.Date.Ticks];

                availabilityForDate.Slots.Add(baseSlot);
            }
            return list;
        }

        /// <summary>
        /// Starting on startDate at 10:30 with numberOfDays 3, this ensures keys for that midnight
        /// and the next two midnights exist. A count of zero or less adds nothing.
        /// </summary>
        private static void AddEmptyDates(AudiologistAvailabilityList list, DateTime startDate, int numberOfDays)
        {
            DateTime now = startDate;
            for (int i = 0; i < numberOfDays; i++)
            {
                if (!list.SlotsByDate.ContainsKey(now.Date.Ticks))
                    list.SlotsByDate[now.Date.Ticks] = new AvailabilityForDate();

                now = now.AddDays(1);
            }
        }
    }

    public class AudiologistAvailabilityList
    {
        /// <summary>
        /// Keys are midnight ticks of a day, kept ascending, which the next-availability scan
        /// relies on.
        /// </summary>
        public SortedDictionary<long, AvailabilityForDate> SlotsByDate { get; private set; }

        public AudiologistAvailabilityList()
        {
            SlotsByDate = new SortedDictionary<long, AvailabilityForDate>();
        }

        /// <summary>
        /// The time of day is dropped, so any time on a date reaches the same entry, which is
        /// created when it is missing.
        /// </summary>
        public AvailabilityForDate GetAvailabilityByDay(DateTime date)
        {
            long lastUpdated = date.Date.Ticks;
            AvailabilityForDate lastUpdatedAvailability;

            if (SlotsByDate.ContainsKey(lastUpdated))
                lastUpdatedAvailability = SlotsByDate[lastUpdated];
            else
            {
                lastUpdatedAvailability = new AvailabilityForDate();
                SlotsByDate[lastUpdated] = lastUpdatedAvailability;
            }
            return lastUpdatedAvailability;
        }
    }

    public class AvailabilityForDate
    {
        /// <summary>
        /// Ordering and duplicate detection come from the default comparer for BaseSlot.
        /// </summary>
        public SortedSet<BaseSlot> Slots { get; private set; }
        /// <summary>
        /// This is set by CalculateNextAvailability to the nearest later day with slots, or
        /// DateTime.MinValue when there is none.
        /// </summary>
        public DateTime NextAvailability;

        public AvailabilityForDate()
        {
            Slots = new SortedSet<BaseSlot>();
        }
    }


}
