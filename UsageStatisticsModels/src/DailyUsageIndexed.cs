/*
 * Flattens one day's 24 hourly weights into a dictionary keyed by hour 0–23, so a weight can be
 * read with the integer hour of a DateTime instead of a named property. DistributionIndexed builds
 * one per weekday and reads it through GetByDayAndTime.
 */
using System.Collections.Generic;

namespace UsageStatistics.Models
{
    internal class DailyUsageIndexed : Dictionary<int, decimal>
    {
        internal DailyUsageIndexed(IDailyUsage dailyUsage)
        {
            // Keys match DateTime.Hour, so Hour00 sits at key 0 and Hour23 at key 23. Weights are
            // copied as decimals now, so later changes to dailyUsage are not seen, and a null hour
            // property throws here.
            this[0] = dailyUsage.Hour00.Weight;
            this[1] = dailyUsage.Hour01.Weight;
            this[2] = dailyUsage.Hour02.Weight;
            this[3] = dailyUsage.Hour03.Weight;
            this[4] = dailyUsage.Hour04.Weight;
            this[5] = dailyUsage.Hour05.Weight;
            this[6] = dailyUsage.Hour06.Weight;
            this[7] = dailyUsage.Hour07.Weight;
            this[8] = dailyUsage.Hour08.Weight;
            this[9] = dailyUsage.Hour09.Weight;
            this[10] = dailyUsage.Hour10.Weight;
            this[11] = dailyUsage.Hour11.Weight;
            this[12] = dailyUsage.Hour12.Weight;
            this[13] = dailyUsage.Hour13.Weight;
            this[14] = dailyUsage.Hour14.Weight;
            this[15] = dailyUsage.Hour15.Weight;
            this[16] = dailyUsage.Hour16.Weight;
            this[17] = dailyUsage.Hour17.Weight;
            this[18] = dailyUsage.Hour18.Weight;
            this[19] = dailyUsage.Hour19.Weight;
            this[20] = dailyUsage.Hour20.Weight;
            this[21] = dailyUsage.Hour21.Weight;
            this[22] = dailyUsage.Hour22.Weight;
            this[23] = dailyUsage.Hour23.Weight;
        }
    }
}
