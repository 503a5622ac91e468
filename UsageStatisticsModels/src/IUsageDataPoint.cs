using System;

namespace UsageStatistics.Models
{
    /// <summary>Describes the signature of a UsageDataPoint</summary>
    public interface IUsageDataPoint
    {
        /// <summary>UTC timestamp of this data point</summary>
        DateTime Timestamp { get; }

        /// <summary>usage at the timestamp (cumulative)</summary>
        decimal Value { get; }
    }
}
