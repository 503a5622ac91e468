using System;
using UsageStatistics.Models;
using SQLite;

namespace Telriria.Helpers
{
    /// <summary>
    /// Class for interfacing Daily Usage Class with Usage Stats Library (UsageDataPoint)
    /// </summary>
    public class DailyUsageItem : IUsageDataPoint
    {
        /// <summary>
        /// Timestamp (Time and date) of the detected usage
        /// </summary>
        public DateTime timestamp;
        /// <summary>
        /// Usage value of the detected day
        /// </summary>
        public double usageValue;

        #region Public Properties

        /// <summary>
        /// Timestamp (Time and date) of the detected usage
        /// </summary>
        public DateTime Timestamp
        {
            // Both properties only read the public fields, so the fields alone hold the state.
            get { return timestamp; }
        }
        /// <summary>
        /// Usage value of the detected day
        /// </summary>
        public decimal Value
        {
            // The double-to-decimal cast throws OverflowException for NaN, infinity or values
            // outside decimal range. It can also lose digits beyond decimal precision.
            get { return (decimal)usageValue; }
        }

        #endregion

    }

    /// <summary>
    /// Class for managing slot usage data
    /// </summary>
    public class PartialEstimatedUsageForSlot : IPartialEstimatedUsageForSlot, IEstimatedUsageForSlot
    {
        /// <summary>
        /// Day of the slot
        /// </summary>
        public System.DateTime Day { get; set; }
        /// <summary>
        /// Slot of the hour (0-23)
        /// </summary>
        public int Hour { get; set; }
        /// <summary>
        /// Usage of the slot (if 0, the HS has been not used completely in this slot)
        /// </summary>
        public decimal Usage { get; set; }
        /// <summary>
        /// Usage of the slot, in case the usage exceeds 60 minutes of the slot
        /// </summary>
        public decimal UsageOverflow { get; set; }
    }
}
