namespace Taltalin.Core.Bluetooth.Connection
{
    /// <summary>
    /// The status of a connection process.
    /// </summary>
    public enum ConnectionProcessStatus
    {
        /// <summary>
        /// The facade maps only Connecting; it ignores None, Aborted and the other values.
        /// </summary>
        None,
        Connecting,
        ConnectedLeft,
        ConnectedRight,
        Connected,
        Disconnecting,
        Disconnected,
        Aborted
    }
}
