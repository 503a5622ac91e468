namespace Taltalin.Core.Bluetooth.Scanning
{
    /// <summary>
    /// The sta tus of a scanning process.
    /// </summary>
    public enum ScanStatus
    {
        /// <summary>
        /// Nothing happened so far.
        /// </summary>
        None,
        /// <summary>
        /// There is no scan process active.
        /// </summary>
        Idle,
        /// <summary>
        /// The scanning is just about to start.
        /// </summary>
        Starting,
        /// <summary>
        /// The scanning is in process.
        /// </summary>
        Scanning,
        /// <summary>
        /// The scanning is just about to stop.
        /// </summary>
        Stopping,
        /// <summary>
        /// The scanning has stopped.
        /// </summary>
        Stopped,
        /// <summary>
        /// The scanning has stopped due to an operation timeout.
        /// </summary>
        TimedOut
    }
}
