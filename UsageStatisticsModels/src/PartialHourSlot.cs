/*
 * Holds the final, incomplete hour of a calculation together with the overflow that could not fit.
 * The calculator creates it from the last HourSlot when that slot covers less than a full hour,
 * and a later call can pass it back to be merged into its first slot.
 */
namespace UsageStatistics.Models
{
    /// <inheritdoc />
    public class PartialHourSlot : IPartialEstimatedUsageForSlot
    {
        #region IPartialEstimatedUsageForSlot Implementation

        /// <inheritdoc />
        public decimal UsageOverflow { get; private set; }

        #endregion

        #region IEstimatedUsageForSlot Implementation

        /// <inheritdoc />
        public System.DateTime Day { get; private set; }


        /// <inheritdoc />
        public int Hour { get; private set; }


        /// <inheritdoc />
        public decimal Usage { get; private set; }

        #endregion

        /// <summary>
        /// Creates a PartialSlot starting from an Historical Hourslot and an Overflow.
        /// </summary>
        public static PartialHourSlot From(IEstimatedUsageForSlot slot, decimal overflow)
        {
            // Values are read from the source slot once, so later changes to that slot are not
            // reflected here.
            var res = new PartialHourSlot
            {
                Day = slot.Day,
                Hour = slot.Hour,
                Usage = slot.Usage,
                UsageOverflow = overflow
            };
            return res;
        }
    }
}
