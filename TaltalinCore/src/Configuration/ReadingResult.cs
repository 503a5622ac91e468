namespace Taltalin.Core.Configuration
{
    /// <summary>
    /// The enum contains the results for information requests to a hearing instrument.
    /// </summary>
    public enum ReadingResult
    {
        /// <summary>
        /// In ConnectAsync, FirmwareNotSupported maps to its own state and every other value other
        /// than ReadingSuccess maps to FailedUnknown.
        /// </summary>
        None,
        /// <summary>
        /// There is already a reading process required.
        /// </summary>
        ReadingInProgress,
        /// <summary>
        /// The reading process failed.
        /// </summary>
        ReadingFailed,
        /// <summary>
        /// A validation for the hearing instrument failed.
        /// </summary>
        ValidationFailed,
        /// <summary>
        /// The reading of the hearing instrument configuration was invalid.
        /// </summary>
        HearingSystemConfigurationInvalid,
        /// <summary>
        /// The reading process for the selected program failed.
        /// </summary>
        SelectedProgramReadingFailed,
        /// <summary>
        /// The reading process succeeded.
        /// </summary>
        ReadingSuccess,
        /// <summary>
        /// The reading process has timed out.
        /// </summary>
        ReadingTimedOut,

        /// <summary>
        /// Reported when the hearing aid firmware is too old to be used.
        /// </summary>
        FirmwareNotSupported
    }
}
