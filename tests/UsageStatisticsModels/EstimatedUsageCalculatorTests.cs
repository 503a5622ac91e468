/*
 * Tests that EstimatedUsageCalculator spreads the usage between two meter readings over the hours
 * they cover. A DispatchProxy gives every day the same hour weights. Each hour receives a share by
 * the time covered and its weight. An hour's share is capped by its limit, and the excess passes
 * to other hours. The calculator returns the full hours and the last, partial one, and carries
 * leftover overflow in it.
 */
using System;
using System.Linq;
using System.Reflection;
using UsageStatistics;
using UsageStatistics.Models;
using Xunit;

namespace Tests.UsageStatisticsModels
{
    public class EstimatedUsageCalculatorTests
    {
        private class HourWeight : IUsageWeight { public decimal Weight { get; set; } }

        private class Point : IUsageDataPoint
        {
            public DateTime Timestamp { get; set; }
            public decimal Value { get; set; }
        }

        /// <summary>Every day weighs hour 11 with 0.5 and the other hours with 1.</summary>
        public class Distribution : DispatchProxy
        {
            /// <summary>
            /// Any member that returns a day yields another proxy, and every other member yields a
            /// weight, so every day of the distribution shares these hour weights.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args) =>
                method.ReturnType == typeof(IDailyUsage)
                    ? Create<IDailyUsage, Distribution>()
                    : new HourWeight { Weight = method.Name == "get_Hour11" ? 0.5m : 1m };
        }

        /// <summary>
        /// A fixed UTC midnight, so the readings fall on exact hour boundaries.
        /// </summary>
        private static readonly DateTime Monday = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// The first reading is at 10:30 and the second minutesT1 later, so the default of 120
        /// minutes runs to 12:30.
        /// </summary>
        private static EstimatedUsages Calculate(decimal usage, int minutesT1 = 120, IPartialEstimatedUsageForSlot partialSlot = null) =>
            new EstimatedUsageCalculator().Calculate(
                new Point { Timestamp = Monday.AddMinutes(630), Value = 100 },
                new Point { Timestamp = Monday.AddMinutes(630 + minutesT1), Value = 100 + usage },
                DispatchProxy.Create<IDistribution, Distribution>(), 0m, 10m, partialSlot);

        [Fact]
        public void SpreadsUsageOverTheHoursByCoverageAndWeightUpToEachHoursLimit()
        {
            var usages = Calculate(6000);

            // 10:30-11:00 and 12:00-12:30 fill at 1800 s; their excess goes to 11:00.
            Assert.Equal(new[] { 10, 11 }, usages.FullSlots.Select(slot => slot.Hour));
            // 6000 over 30, 60 and 30 minutes weighted 1, 0.5 and 1 gives 2000 to each hour; the
            // two half hours are capped at 1800, and their 2 × 200 brings 11:00 to 2400.
            Assert.Equal(new[] { 1800m, 2400m }, usages.FullSlots.Select(slot => Math.Round(slot.Usage, 6)));
            Assert.Equal(12, usages.PartialSlot.Hour);
            Assert.Equal(1800m, usages.PartialSlot.Usage);
            // 3600 gives each hour 1200, below every limit, so nothing moves.
            Assert.Equal(new[] { 1200m, 1200m }, Calculate(3600).FullSlots.Select(slot => Math.Round(slot.Usage, 6)));
        }

        [Fact]
        public void StoredOverflowThatDoesNotFitTheFirstHourIsCarriedToTheNextPartialSlot()
        {
            // 10:00-10:30 was stored with 1500 s and 500 s of overflow; 10:00 now holds 1800 + 1500
            // and takes 300 of the overflow.
            var stored = PartialHourSlot.From(new HourSlot(Monday.AddHours(10), 1800m, 1500m), 500m);
            var usages = Calculate(6000, partialSlot: stored);

            // The stored 10:00 slot reaches 3600 with 300 of the overflow, so 200 is left.
            Assert.Equal(3600m, Math.Round(usages.FullSlots[0].Usage, 6));
            Assert.Equal(200m, Math.Round(usages.PartialSlot.UsageOverflow, 6));
        }

        [Fact]
        public void NoUsageBetweenReadingsCloserThanTheMinimumIsUnusable()
        {
            // Readings 5 minutes apart with no usage throw, while 20 minutes apart give zero usage
            // in every slot.
            Assert.Throws<UnusableDataPointException>(() => Calculate(0, 5));
            Assert.All(Calculate(0, 20).FullSlots.Concat(new[] { Calculate(0, 20).PartialSlot }), slot => Assert.Equal(0m, slot.Usage));
        }
    }
}
