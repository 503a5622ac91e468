namespace Taltalin.Core.Bluetooth.Connection
{
    /// <summary>
    /// The status of a connection process.
    /// </summary>
    public enum ConnectionProcessStatus
    {
        /// <summary>
        /// The facade maps only Connecting; a None or Aborted value reaching it throws.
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
