using System.Linq;
using UsageStatistics.Models;

namespace UsageStatistics
{
    /// <summary>
    /// The class that computes estimation of usage using a distribution.
    /// From T0 to T1 the function spins the given usage proportionally on the cell of
    /// the given distribution. This means that the HourSlots of the result do not reflect
    /// the actual usage in that slot, since the target is the entire estimated usage from T0 to T1.
    /// </summary>
    public class EstimatedUsageCalculator
    {
        /// <summary>
        /// Distribute usage from T0 to T1 using the given distribution.
        /// This methods takes account of time of the day and day of the week.
        /// </summary>
        /// <param name="usageT0">usage at time T0</param>
        /// <param name="usageT1">usage at time T1</param>
        /// <param name="fatherDistribution">the weights that are required to spin the usage from T0 to T1 on
        /// each hour and over each day of the week.
        /// </param>
        /// <param name="differentialUsageThresholdInMinutes">If the consumption is below this limit the difference will be discarded</param>
        /// <param name="minimumTimestampDistanceInMinutes">Mimum timestamp distance, in minutes</param>
        /// <returns>The distribution of usage in the considered period (T0,T1].</returns>
        /// <exception cref="UnusableDataPointException">The input Usage T1 is unusbale and should be ignored</exception>
        public EstimatedUsages Calculate(IUsageDataPoint usageT0, IUsageDataPoint usageT1, IDistribution fatherDistribution, decimal differentialUsageThresholdInMinutes, decimal minimumTimestampDistanceInMinutes, IPartialEstimatedUsageForSlot partialSlot = null)
        {
            // Raw difference between the two cumulative readings; it can be zero or negative when
            // the meter did not advance or went backwards.
            var usageDifference = usageT1.Value - usageT0.Value;
            var hourSlots = HourSlot.From(usageT0.Timestamp, usageT1.Timestamp);
            var indexedDistribution = new DistributionIndexed(fatherDistribution);
            var differentialUsageThresholdInSeconds = differentialUsageThresholdInMinutes * 60;
            var timestampDistanceMinutes = (decimal) (usageT1.Timestamp - usageT0.Timestamp).TotalMinutes;

            // The threshold is compared directly with the usage difference, so this branch is
            // reached only when the difference lies between the threshold and zero, which needs a
            // threshold of zero or less.
            if (differentialUsageThresholdInSeconds <= usageDifference && usageDifference <= decimal.Zero)
            {
                // Readings closer together than the minimum distance are rejected here rather than
                // producing slots with no usage.
                if (timestampDistanceMinutes < minimumTimestampDistanceInMinutes)
                    throw new UnusableDataPointException("Input Usage T1 is unusable and should be ignored");
                return AdjustWithPartialSlot(hourSlots, partialSlot);
            }
            // Below the threshold each slot gets coverage times weight, without scaling to the
            // measured difference, and excess is dropped.
            if (usageDifference < differentialUsageThresholdInSeconds)
            {
                foreach (var hourSlot in hourSlots)
                {
                    var coveragePercentage = hourSlot.CoveragePercentage;
                    var weight = indexedDistribution.GetByDayAndTime(hourSlot.Slot);
                    var usageForSlotInSeconds = coveragePercentage * weight;
                    hourSlot.IncreaseCurrentTotalUsageAndReturnExcess(usageForSlotInSeconds);
                }
                return AdjustWithPartialSlot(hourSlots, partialSlot);
            }
            // Overflow from the final pass that still found unfilled slots; it is handed to
            // AdjustWithPartialSlot to carry into the next period.
            decimal outcomingOverflow = 0;
            var remainingUsage = usageDifference;
            bool repeat;
            decimal usageInIterationOverflow;
            // Water-filling: each pass spreads what is left over the slots not yet at their limit,
            // in proportion to coverage times weight. Slots that fill up drop out, and their
            // excess is spread again on the next pass. Example: 100 over two slots with equal
            // numerators gives 50 each; if one is capped at 30, the 20 excess goes to the other on
            // the next pass.
            do
            {
                // Recomputed every pass so the shares of the open slots always add up to one.
                var denominator = CalculateDenominatorForIteration(hourSlots, indexedDistribution);
                usageInIterationOverflow = 0;
                repeat = false;
                foreach (var hourSlot in hourSlots)
                {
                    if (hourSlot.IsOverUsageLimit) continue;
                    repeat = true;
                    var coveragePercentage = hourSlot.CoveragePercentage;
                    var weight = indexedDistribution.GetByDayAndTime(hourSlot.Slot);
                    var numerator = coveragePercentage * weight;
                    // A denominator of zero, when every open slot has a weight of zero, makes this
                    // division throw DivideByZeroException.
                    var usageIncrement = remainingUsage * (numerator / denominator);
                    usageInIterationOverflow += hourSlot.IncreaseCurrentTotalUsageAndReturnExcess(usageIncrement);
                }
                remainingUsage = usageInIterationOverflow;
                if (repeat)
                    outcomingOverflow = usageInIterationOverflow;
            } while (repeat && usageInIterationOverflow > 0);
            return AdjustWithPartialSlot(hourSlots, partialSlot, outcomingOverflow);
        }

        /// <summary>
        /// Sums coverage times weight over the slots still under their limit; this is the
        /// normalising total for one pass.
        /// </summary>
        internal decimal CalculateDenominatorForIteration(HourSlot[] hourSlots, DistributionIndexed distribution)
        {
            decimal denominator = 0;
            foreach (var hourSlot in hourSlots)
            {
                // Skip the hourslot if usage limit is reached
                if (hourSlot.IsOverUsageLimit) continue;
                var coveragePercentage = hourSlot.CoveragePercentage;
                var weight = distribution.GetByDayAndTime(hourSlot.Slot);
                denominator += coveragePercentage * weight;
            }
            return denominator;
        }

        /// <summary>
        /// Folds the previous call's unfinished hour into the first slot, then splits the result
        /// into full slots and a new partial last slot. Expects at least one slot; an empty array
        /// makes firstFullSlot null and the dereferences below fail.
        /// </summary>
        internal EstimatedUsages AdjustWithPartialSlot(HourSlot[] hourSlots, IPartialEstimatedUsageForSlot partialSlot, decimal incomingOverflow = 0m)
        {
            var firstFullSlot = hourSlots.FirstOrDefault();
            var lastSlot = hourSlots.LastOrDefault();
            if (partialSlot != null && firstFullSlot.IsSameSlot(partialSlot))
                HourSlot.MergeWithPartialSlot(firstFullSlot, lastSlot, partialSlot);

            // When only one slot exists, both the stored and the incoming overflow are pushed into
            // it, and whatever does not fit stays in incomingOverflow for the next partial slot.
            if (firstFullSlot.IsSameSlot(lastSlot))
            {
                var partialSlotOverflow = partialSlot != null ? partialSlot.UsageOverflow : 0;
                incomingOverflow = incomingOverflow + partialSlotOverflow;
                incomingOverflow = firstFullSlot.IncreaseCurrentTotalUsageAndReturnExcess(incomingOverflow);
            }
            else
            {
                var partialSlotOverflow = partialSlot != null ? partialSlot.UsageOverflow : 0;
                // With several slots, the stored overflow fills the first slot, and any excess
                // beyond its limit is held in localOverflow and carried forward.
                var localOverflow = firstFullSlot.IncreaseCurrentTotalUsageAndReturnExcess(partialSlotOverflow);
                if (incomingOverflow > 0)
                    incomingOverflow = firstFullSlot.IncreaseCurrentTotalUsageAndReturnExcess(incomingOverflow);
                incomingOverflow += localOverflow;
            }
            var usages = new EstimatedUsages();
            // A last slot that covers the whole hour ends the period exactly on the hour, so there
            // is nothing to carry forward.
            if (lastSlot.CoveragePercentage == 1)
            {
                usages.PartialSlot = null;
                usages.FullSlots = hourSlots;
            }
            else
            {
                // The unfinished last hour is returned apart, with the leftover overflow, so the
                // next call can merge it as its first slot.
                usages.PartialSlot = PartialHourSlot.From(lastSlot, incomingOverflow);
                usages.FullSlots = hourSlots.Take(hourSlots.Length - 1).ToArray();
            }
            return usages;
        }
    }
}
