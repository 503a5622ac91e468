/*
 * Usage tracking for a hearing system that has none. It reports Unsupported, a total time of zero
 * and default per-side readings, and its Init completes at once.
 */
using System.Threading.Tasks;

namespace SdkManager
{
    public class EmptyHearingSystemUsage : HearingSystemUsage
    {
        protected override double HearingAidUsageTimeFromSdk => 0;

        internal override Task Init()
        {
            return Task.FromResult(0);
        }

        public override FeatureAvailability Availability => FeatureAvailability.Unsupported;

        protected override bool ShouldRefreshLeft => false;
        protected override SDKUsage HearingAidUsageTimeLeftFromSdk => default(SDKUsage);

        protected override bool ShouldRefreshRight => false;
        protected override SDKUsage HearingAidUsageTimeRightFromSdk => default(SDKUsage);

        /// <summary>
        /// The public getters are overridden as well, so reads never start Init and never check the
        /// refresh timers.
        /// </summary>
        public override double HearingAidUsageTime => 0;
        public override SDKUsage HearingAidUsageTimeLeft => default(SDKUsage);
        public override SDKUsage HearingAidUsageTimeRight => default(SDKUsage);
    }
}
