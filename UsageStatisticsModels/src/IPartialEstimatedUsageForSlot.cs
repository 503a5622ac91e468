namespace UsageStatistics.Models
{
    /// <summary>
    /// Estimated usage with UsageOverflow
    /// </summary>
    public interface IPartialEstimatedUsageForSlot : IEstimatedUsageForSlot
    {
        /// <summary>
        /// overflowed usage that needs to be merged with full slot
        /// </summary>
        decimal UsageOverflow { get; }

    }
}
