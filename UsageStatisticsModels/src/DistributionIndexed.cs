/*
 * Turns a weekly weight profile into a two-level lookup, first by DayOfWeek and then by hour, so
 * that a slot's DateTime maps straight to its weight. The constructor fills all seven days, so a
 * lookup by any DateTime finds a key.
 */
using System;
using System.Collections.Generic;

namespace UsageStatistics.Models
{
    internal class DistributionIndexed : Dictionary<DayOfWeek, DailyUsageIndexed>
    {
        internal DistributionIndexed(IDistribution distribution)
        {
            this[DayOfWeek.Monday] = new DailyUsageIndexed(distribution.Monday);
            this[DayOfWeek.Tuesday] = new DailyUsageIndexed(distribution.Tuesday);
            this[DayOfWeek.Wednesday] = new DailyUsageIndexed(distribution.Wednesday);
            this[DayOfWeek.Thursday] = new DailyUsageIndexed(distribution.Thursday);
            this[DayOfWeek.Friday] = new DailyUsageIndexed(distribution.Friday);
            this[DayOfWeek.Saturday] = new DailyUsageIndexed(distribution.Saturday);
            this[DayOfWeek.Sunday] = new DailyUsageIndexed(distribution.Sunday);
        }


        internal decimal GetByDayAndTime(DateTime hourSlot)
        {
            // The slot's own DayOfWeek and Hour are used with no time-zone change; a Tuesday 14:xx
            // slot reads Tuesday's key 14.
            return this[hourSlot.DayOfWeek][hourSlot.Hour];
        }
    }
}
