/*
 * Hour-slot helpers: cut a time down to its hour, measure the seconds elapsed inside that hour,
 * and compare slots by date and hour.
 */
using System;

namespace UsageStatistics.Models
{
    internal static class DateTimeExtensions
    {
        internal static DateTime StripMinutes(this DateTime dateTime)
        {
            // Kind is kept, so UTC stays UTC; 10:45:30.250 becomes 10:00:00.000.
            return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, 0, 0, 0, dateTime.Kind);
        }

        internal static decimal TotalSeconds(this DateTime dateTime)
        {
            // Hours and days are dropped: 10:45:30.250 gives 2730.25.
            var timeSpan = new TimeSpan(0,0,dateTime.Minute, dateTime.Second, dateTime.Millisecond);
            return (decimal) timeSpan.TotalSeconds;
        }

        internal static bool IsSameSlot(this IEstimatedUsageForSlot slot1, IEstimatedUsageForSlot slot2)
        {
            // Two nulls count as the same slot, but one null alone does not.
            if (slot1 == null && slot2 == null) return true;
            return slot1 != null && slot2 != null && (slot1.Day.Date == slot2.Day.Date && slot1.Hour == slot2.Hour);
        }
    }
}
