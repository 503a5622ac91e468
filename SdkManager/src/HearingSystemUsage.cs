/*
 * Base for hearing aid usage-time readings. Subclasses supply the raw total and the per-side
 * values. The public getters return those values and start Init when a side's last refresh is more
 * than three minutes old. Refresh state lives in the per-side timestamps, which only subclasses
 * can set. The connection check reads the paired device through the manager's static instance.
 */
namespace SdkManager
{
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// To control the HA device usage time
    /// </summary>
    public abstract class HearingSystemUsage
    {
        internal HearingSystemUsage()
        {
            this.SdkLog("HearingSystemUsage");
        }

        internal abstract Task Init();

        public struct SDKUsage
        {
            public double Value { get; private set; }
            public DateTime Timestamp { get; private set; }

            public SDKUsage(double value, DateTime timestamp)
            {
                Value = value;
                Timestamp = timestamp;
            }

            /// <summary>
            /// A reading counts as default when its timestamp is DateTime's default, as with
            /// default(SDKUsage).
            /// </summary>
            public bool IsDefault => Timestamp == default(DateTime);
        }

        /// <summary>
        /// Null before any device is paired. The refresh checks then skip the connection test.
        /// </summary>
        protected IHearingSystem System => BaseSDKManager.Instance.PairedDevice;

        /// <summary>
        /// 180 seconds.
        /// </summary>
        private double RefreshTimeThresholdInSeconds = TimeSpan.FromMinutes(3).TotalSeconds;

        /// <summary>
        /// Whether this hearing system usage information is available. This is the case if firmware version
        /// is adequate.
        /// </summary>
        public virtual bool IsEnabled => Availability == FeatureAvailability.Enabled;

        public virtual FeatureAvailability Availability => FeatureAvailability.Enabled;

        protected DateTime LastUsageRefreshLeftTimestamp { get; set; }

        protected virtual bool ShouldRefreshLeft
        {
            get
            {
                // A disconnected system never refreshes. A null system is treated as connected.
                if (System != null && !System.IsConnected)
                    return false;

                // An unset timestamp is DateTime.MinValue, so the difference is very large and the
                // first read triggers a refresh. For example, a last refresh 200 seconds ago is
                // over 180, so this gives true.
                return (DateTime.Now - LastUsageRefreshLeftTimestamp).TotalSeconds > RefreshTimeThresholdInSeconds;
            }
        }

        protected DateTime LastUsageRefreshRightTimestamp { get; set; }

        protected virtual bool ShouldRefreshRight
        {
            get
            {
                if (System != null && !System.IsConnected)
                    return false;

                return (DateTime.Now - LastUsageRefreshRightTimestamp).TotalSeconds > RefreshTimeThresholdInSeconds;
            }
        }

        /// <summary>
        /// Get the date of the HA fitting
        /// </summary>
        public virtual DateTime FittingDate => default(DateTime);

        /// <summary>
        /// To know the HA Usage time
        /// </summary>
        public virtual double HearingAidUsageTime
        {
            get
            {
                // The value is read before Init starts, and Init is not awaited. The caller gets
                // the current value, and any refresh only affects later reads.
                var timeFromSdk = HearingAidUsageTimeFromSdk;
                if (ShouldRefreshLeft || ShouldRefreshRight)
                    Init();
                return timeFromSdk;
            }
        }

        protected abstract double HearingAidUsageTimeFromSdk { get; }

        public virtual SDKUsage HearingAidUsageTimeLeft
        {
            get
            {
                // Only the left timer is checked here; the total getter checks both sides.
                SDKUsage time = HearingAidUsageTimeLeftFromSdk;
                if (ShouldRefreshLeft)
                    Init();
                return time;
            }
        }

        public virtual SDKUsage HearingAidUsageTimeRight
        {
            get
            {
                SDKUsage time = HearingAidUsageTimeRightFromSdk;
                if (ShouldRefreshRight)
                    Init();
                return time;
            }
        }

        protected abstract SDKUsage HearingAidUsageTimeLeftFromSdk { get; }
        protected abstract SDKUsage HearingAidUsageTimeRightFromSdk { get; }
    }
}
