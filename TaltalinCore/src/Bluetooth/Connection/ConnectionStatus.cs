namespace Taltalin.Core.Bluetooth.Connection
{
    /// <summary>
    /// The connection status of a hearing instrument.
    /// </summary>
    public enum ConnectionStatus
    {
        /// <summary>
        /// ConnectionLost stands apart from an ordinary Disconnected.
        /// </summary>
        None,
        Connected,
        Disconnected,
        ConnectionLost
    }
}
