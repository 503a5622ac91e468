namespace Taltalin.Core.Connection
{
    /// <summary>
    /// The connection state enum.
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        /// Default state before anything has happened.
        /// </summary>
        None,
        /// <summary>
        /// The WeldaTro app is currently in the process of making a connection.
        /// </summary>
        Connecting,
        /// <summary>
        /// The WeldaTro app is currently connected to the left hearing aid.
        /// </summary>
        ConnectedLeft,
        /// <summary>
        /// The WeldaTro app is currently connected to the right hearing aid.
        /// </summary>
        ConnectedRight,
        /// <summary>
        /// The WeldaTro app is currently connected to both hearing aids.
        /// </summary>
        Connected,
        /// <summary>
        /// The WeldaTro app is currently in the process of disconnecting.
        /// </summary>
        Disconnecting,
        /// <summary>
        /// The WeldaTro app is currently disconnected.
        /// </summary>
        Disconnected,
        /// <summary>
        /// The WeldaTro app had a connection failure as Bluetooth was off
        /// </summary>
        FailedBluetoothOff,
        /// <summary>
        /// The WeldaTro app had a connection failure while connecting to the HA.
        /// </summary>
        FailedWhileConnecting,
        /// <summary>
        /// The WeldaTro app had a connection failure while pairing to the HA.
        /// </summary>
        FailedWhilePairing,
        /// <summary>
        /// The WeldaTro app had a connection failure for an unknown reason.
        /// </summary>
        FailedUnknown,
        /// <summary>
        /// The HA firmware is older than the required CMORE-firmware specified by Taltalin
        /// </summary>
        FailedFirmwareUnsupported,
        // States the SDK layer names, which the facade does not raise.
        Pairing,
        StreamingSoundToBinauralEars,
        Connected_StreamingFailure,
        Aborted,
        HearingSystemNotConfigured,
        NotEnoughResources,
        ServiceNotFound,
        // The names the SDK layer uses for the states above.
        NoSide = None,
        LeftConnected = ConnectedLeft,
        RightConnected = ConnectedRight,
        AllConnected = Connected,
        Connected_StreamingSuccess = Connected,
        ServiceNotAvailable = FailedBluetoothOff,
        TimedOutConnectingToHearingSystem = FailedWhileConnecting,
        InvalidCredentials = FailedWhilePairing
    }

    /// <summary>
    /// The enum options for the result state when asked for available hearingSystems
    /// </summary>
    public enum GetAvailableHearingSystemsState
    {
        /// <summary>
        /// Default value; GetAllAvailableHearingSystemsAsync always replaces it before returning.
        /// </summary>
        None,
        /// <summary>
        /// Device is busy and the caller should not request again
        /// </summary>
        Busy,
        /// <summary>
        /// Bluetooth is off and instruments could not be retrieved
        /// </summary>
        FailedBluetoothOff,
        /// <summary>
        /// There was an unknown exception while discovering devices
        /// </summary>
        FailedWhileConnecting,
        /// <summary>
        /// Unhandled exception
        /// </summary>
        FailedUnknown,
        /// <summary>
        /// Available HearingSystems were detrmined and can be used for a connection
        /// </summary>
        Success,
        Finished = Success
    }
}
