namespace UsageStatistics.Models
{
    /// <summary>
    /// 24-hour slots of weights to apply to a value.
    /// </summary>
    public interface IDailyUsage
    {
        /// <summary>
        /// Weight for the first hour of the day, 00:00, 00:01, 00:02, ... 00:59
        /// </summary>
        IUsageWeight Hour00 { get; }

        /// <summary>
        /// Slot for the hour 01:00
        /// </summary>
        IUsageWeight Hour01 { get; }

        /// <summary>
        /// Slot for the hour 02:00
        /// </summary>
        IUsageWeight Hour02 { get; }

        /// <summary>
        /// Slot for the hour 03:00
        /// </summary>
        IUsageWeight Hour03 { get; }

        /// <summary>
        /// Slot for the hour 04:00
        /// </summary>
        IUsageWeight Hour04 { get; }

        /// <summary>
        /// Slot for the hour 05:00
        /// </summary>
        IUsageWeight Hour05 { get; }

        /// <summary>
        /// Slot for the hour 06:00
        /// </summary>
        IUsageWeight Hour06 { get; }

        /// <summary>
        /// Slot for the hour 07:00
        /// </summary>
        IUsageWeight Hour07 { get; }

        /// <summary>
        /// Slot for the hour 08:00
        /// </summary>
        IUsageWeight Hour08 { get; }

        /// <summary>
        /// Slot for the hour 09:00
        /// </summary>
        IUsageWeight Hour09 { get; }

        /// <summary>
        /// Slot for the hour 10:00
        /// </summary>
        IUsageWeight Hour10 { get; }

        /// <summary>
        /// Slot for the hour 11:00
        /// </summary>
        IUsageWeight Hour11 { get; }

        /// <summary>
        /// Slot for the hour 12:00
        /// </summary>
        IUsageWeight Hour12 { get; }

        /// <summary>
        /// Slot for the hour 13:00
        /// </summary>
        IUsageWeight Hour13 { get; }

        /// <summary>
        /// Slot for the hour 14:00
        /// </summary>
        IUsageWeight Hour14 { get; }

        /// <summary>
        /// Slot for the hour 15:00
        /// </summary>
        IUsageWeight Hour15 { get; }

        /// <summary>
        /// Slot for the hour 16:00
        /// </summary>
        IUsageWeight Hour16 { get; }

        /// <summary>
        /// Slot for the hour 17:00
        /// </summary>
        IUsageWeight Hour17 { get; }

        /// <summary>
        /// Slot for the hour 18:00
        /// </summary>
        IUsageWeight Hour18 { get; }

        /// <summary>
        /// Slot for the hour 19:00
        /// </summary>
        IUsageWeight Hour19 { get; }

        /// <summary>
        /// Slot for the hour 20:00
        /// </summary>
        IUsageWeight Hour20 { get; }

        ///<summary>
        /// Slot for the hour 21:00
        /// </summary>
        IUsageWeight Hour21 { get; }

        /// <summary>
        /// Slot for the hour 22:00
        /// </summary>
        IUsageWeight Hour22 { get; }

        /// <summary>
        /// Slot for the hour 23:00
        /// </summary>
        IUsageWeight Hour23 { get; }
    }
}
