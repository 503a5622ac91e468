namespace Taltalin.Core.Bluetooth.Connection
{
    /// <summary>
    /// Results of a connection process.
    /// </summary>
    public enum ConnectionResult
    {
        /// <summary>
        /// ConnectAsync treats every value other than Connected as a connection failure.
        /// </summary>
        None,
        Connected,
        Disconnected,
        Failed,
        TimedOut,
        Canceled
    }
}
