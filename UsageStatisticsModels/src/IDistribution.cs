namespace UsageStatistics.Models
{
    /// <summary>
    /// Weekly Weights to apply to a value.
    /// </summary>
    public interface IDistribution
    {
        /// <summary>
        /// 24-hour weights for Monday.
        /// </summary>
        IDailyUsage Monday { get; }

        /// <summary>
        /// 24-hour weights for Tuesday.
        /// </summary>
        IDailyUsage Tuesday { get; }

        /// <summary>
        /// 24-hour weights for Wednesday.
        /// </summary>
        IDailyUsage Wednesday { get; }

        /// <summary>
        /// 24-hour weights for Thursday.
        /// </summary>
        IDailyUsage Thursday { get; }

        /// <summary>
        /// 24-hour weights for Friday.
        /// </summary>
        IDailyUsage Friday { get; }

        /// <summary>
        /// 24-hour weights for Saturday.
        /// </summary>
        IDailyUsage Saturday { get; }

        /// <summary>
        /// 24-hour weights for Sunday.
        /// </summary>
        IDailyUsage Sunday { get; }
    }
}
