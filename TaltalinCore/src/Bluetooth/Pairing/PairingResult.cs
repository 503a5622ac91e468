namespace Taltalin.Core.Bluetooth.Pairing
{
    /// <summary>
    /// Results of a pairing process.
    /// </summary>
    public enum PairingResult
    {
        /// <summary>
        /// In ConnectAsync only PairingSuccess continues; ConnectionFailed maps to
        /// FailedWhileConnecting and every other value, None included, maps to FailedWhilePairing.
        /// </summary>
        None,
        /// <summary>
        /// Pairing was successful.
        /// </summary>
        PairingSuccess,
        /// <summary>
        /// There was already a pairing process required.
        /// </summary>
        PairingInProgress,
        /// <summary>
        /// Pairing was not successful since flight mode is on.
        /// </summary>
        FlightModeOn,
        /// <summary>
        /// Pairing was not successful since BlueTooth is off.
        /// </summary>
        BluetoothOff,
        /// <summary>
        /// Pairing was not successful because it timed out.
        /// </summary>
        PairingTimeOut,
        /// <summary>
        /// Pairing was not successful because the pairing failed.
        /// </summary>
        PairingFailed,
        /// <summary>
        /// Pairing was not successful because the bonding failed.
        /// </summary>
        BondingFailed,
        /// <summary>
        /// Pairing was not successful because the connection failed.
        /// </summary>
        ConnectionFailed,
        /// <summary>
        /// Pairing was not successful because the Process was stopped.
        /// </summary>
        Stopped,
        /// <summary>
        /// Pairing was not successful because of an unknown error.
        /// </summary>
        UnknownError
    }
}
