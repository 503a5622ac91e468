namespace Common.ErrorHandling
{
    /// <summary>
    /// MessageLevel defines the level of any message that is stored/logged/tracked or displayed
    /// innside <code>LogManager</code> 
    /// </summary>
    public enum MessageLevel
    {
        /// <summary>
        ///     For debugging at development level only
        /// </summary>
        Trace = 0,

        /// <summary>
        ///     For information to help process the communication path during debugging
        /// </summary>
        Debug = 1,

        /// <summary>
        ///     verbose message in normal mode
        /// </summary>
        Info = 2,

        /// <summary>
        ///     insignificant error, no or little effect on business logic, write message and store in phone
        ///     without disturbing user
        /// </summary>
        Warn = 3,

        /// <summary>
        ///     local error in a module, no or little effect on business logic. Activate logger, track, and warn user
        /// </summary>
        Error = 4,

        /// <summary>
        ///     Footprint or traces for "Fatal Error" in "Normal Mode"
        /// </summary>
        Fatal = 5
    }
}
