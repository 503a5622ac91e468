/*
 * Splits a time span into hour slots, giving each a limit in seconds equal to how much of that
 * hour the span covers, and tracks the usage poured into each slot up to that limit. From builds
 * the slots. IncreaseCurrentTotalUsageAndReturnExcess caps a slot and returns the excess so that
 * the calculator can hand it on. MergeWithPartialSlot folds a carried partial slot into the first
 * slot and resets that slot's limit. CoveragePercentage is the limit as a fraction of an hour and
 * weights each slot's share.
 */
using System;

namespace UsageStatistics.Models
{
    /// <inheritdoc />
    public class HourSlot : IEstimatedUsageForSlot
    {
        private const int SecondsInHour = 3600;

        /// <summary>
        /// Basic constructor
        /// </summary>
        /// <param name="slot">UTC DateTime of Slot</param>
        /// <param name="usageLimitForSlot">Usage Limit for the slot</param>
        /// <param name="currentTotalUsage">Current total usage of the slot</param>
        public HourSlot(DateTime slot, decimal usageLimitForSlot, decimal currentTotalUsage)
        {
            Slot = slot;
            UsageLimitForSlot = usageLimitForSlot;
            CurrentTotalUsage = currentTotalUsage;
        }

        #region IEstimatedUsageForSlot Implementation

        /// <inheritdoc />
        public DateTime Day => Slot.Date;

        /// <inheritdoc />
        public int Hour => Slot.Hour;

        /// <inheritdoc />
        public decimal Usage => CurrentTotalUsage;

        #endregion

        internal int Minutes => Slot.Minute;

        internal DateTime Slot { get; private set; }

        /// <summary>
        /// A limit of 1800 seconds gives 0.5; a full hour gives 1.
        /// </summary>
        internal decimal CoveragePercentage => UsageLimitForSlot / SecondsInHour;

        internal decimal CurrentTotalUsage { get; private set; }

        internal decimal UsageLimitForSlot { get; set; }

        /// <summary>
        /// Because the test is &gt;=, a slot exactly at its limit counts as full, and callers skip
        /// it.
        /// </summary>
        internal bool IsOverUsageLimit => CurrentTotalUsage >= UsageLimitForSlot;

        internal decimal IncreaseCurrentTotalUsageAndReturnExcess(decimal usageForSlotInSeconds)
        {
            CurrentTotalUsage += usageForSlotInSeconds;
            decimal overflow = 0m;
            // With limit 1800, usage 1500 and 500 added, the total is 2000, so 200 is returned and
            // usage is capped at 1800.
            if (IsOverUsageLimit)
            {
                overflow = CurrentTotalUsage - UsageLimitForSlot;
                CurrentTotalUsage = UsageLimitForSlot;
            }
            return overflow;
        }

        internal static void MergeWithPartialSlot(HourSlot firstSlot, HourSlot lastSlot, IPartialEstimatedUsageForSlot partialSlot)
        {
            firstSlot.CurrentTotalUsage += partialSlot.Usage;
            // When the first and last slots share an hour, the limit becomes the last slot's
            // minute in seconds (a last slot at 10:20 gives 1200). Otherwise the limit is a whole
            // hour.
            if (firstSlot.IsSameSlot(lastSlot))
                firstSlot.UsageLimitForSlot = lastSlot.Minutes * 60;
            else
                firstSlot.UsageLimitForSlot = SecondsInHour;
        }

        internal static HourSlot[] From(DateTime t0, DateTime t1)
        {
            if (t0 > t1)
                return new HourSlot[0];

            // This is the whole-hour gap after truncation: 09:50 to 11:10 gives 2, and so three
            // slots.
            var totalHours = (int) (t1.StripMinutes() - t0.StripMinutes()).TotalHours;

            if (totalHours < 1)
            {
                return FromSameHour(t0, t1);
            }

            var partitions = totalHours + 1;
            var hourSlots = new HourSlot[partitions];

            // The first slot covers the rest of t0's hour, so 09:50 gives 600.
            var limit = (decimal) SecondsInHour - t0.TotalSeconds();
            hourSlots[0] = new HourSlot(t0.StripMinutes(), limit, 0m);
            // Slots strictly between the first and the last cover the full hour.
            for (var i = 1; i < totalHours; i++)
            {
                var slot = t0.AddHours(i);
                slot = slot.StripMinutes();
                hourSlots[i] = new HourSlot(slot, SecondsInHour, 0m);
            }

            var usageT1 = t1.TotalSeconds();
            // The last slot's limit is the time elapsed in t1's hour, so 11:10 gives 600.
            hourSlots[totalHours] = new HourSlot(t1.StripMinutes(), usageT1, 0);
            return hourSlots;
        }

        private static HourSlot[] FromSameHour(DateTime t0, DateTime t1)
        {
            var duration = t1 - t0;
            // The slot keeps t1's minutes, so Minutes reflects t1.
            return new[] {new HourSlot(t1, (decimal) duration.TotalSeconds, 0)};
        }
    }
}
