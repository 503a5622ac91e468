namespace UsageStatistics.Models
{
    /// <inheritdoc />
    public sealed class EstimatedUsages
    {
        /// <summary>
        /// House slots usages
        /// </summary>
        public IEstimatedUsageForSlot[] FullSlots { get; set; }

        /// <summary>
        /// Custom Type
        /// </summary>
        public IPartialEstimatedUsageForSlot PartialSlot { get; set; }
    }
}
