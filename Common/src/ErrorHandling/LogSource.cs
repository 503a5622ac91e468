namespace Common.ErrorHandling
{
    /// <summary>
    /// Values are explicit and grouped in ranges, so keep existing numbers when adding new sources.
    /// </summary>
    public enum LogSource : int
    {
        UnhandledException = 1,

        /// <summary>
        ///     Used for Cloud (code) managers
        /// </summary>
        CloudManager = 100,

        /// <summary>
        ///     RSR: RealSoundResult - RF fitting
        /// </summary>
        RSR = 101,

        /// <summary>
        ///     ADL : AutomaticDataLogging for tracking
        /// </summary>
        ADL = 102,

        /// <summary>
        ///     MyUsage - Sound enhancer, env-prog, TSG, volume, etc
        /// </summary>
        MyUsage = 103,

        /// <summary>
        ///     RFT: Remote Fitting Tool, thru Cloud
        /// </summary>
        RFT = 104,

        /// <summary>
        ///     ConnectionManager : RF / BLE
        /// </summary>
        ConnectionManager = 105,

        /// <summary>
        ///     model / device and fitting state
        /// </summary>
        HearingModel = 106,

        /// <summary>
        ///     for all SharedFavorite functionality
        /// </summary>
        Favorite = 200,

        /// <summary>
        /// Used by LogManager to report its own failures.
        /// </summary>
        LogManager = 300
    }
}
