using System;

namespace UsageStatistics.Models
{
    /// <summary>
    /// Interface for the estimation of usage during an hour
    /// </summary>
    public interface IEstimatedUsageForSlot
    {
        /// <summary>
        /// The Day at which the slot begins.
        /// </summary>
        DateTime Day { get; }

        /// <summary>
        /// Hour of the day of the slot. It Must be one of {0,1, ... , 22, 23}.
        /// </summary>
        int Hour { get; }

        /// <summary>
        /// Estimated Usage
        /// </summary>
        decimal Usage { get; }
    }
}
