namespace Taltalin.Core.Configuration
{
    /// <summary>
    /// The status of a reading process.
    /// </summary>
    public enum ReadingStatus
    {
        /// <summary>
        /// The facade acts only on ReadingTimeOut and throws on any value not listed in its switch.
        /// </summary>
        None,
        /// <summary>
        /// The reading is just about to start.
        /// </summary>
        Starting,
        /// <summary>
        /// The reading is in progress.
        /// </summary>
        Reading,
        /// <summary>
        /// The reading has timed out.
        /// </summary>
        ReadingTimeOut,
        /// <summary>
        /// The reading has completed.
        /// </summary>
        Completed,
        /// <summary>
        /// The reading is validating the hearing instrument.
        /// </summary>
        ValidatingHearingSystem,
        /// <summary>
        /// The reading is reading the hearing instrument's configuration.
        /// </summary>
        ReadingHearingSystemConfiguration,
        /// <summary>
        /// The reading is reading the selected program.
        /// </summary>
        ReadingSelectedProgram
    }
}
