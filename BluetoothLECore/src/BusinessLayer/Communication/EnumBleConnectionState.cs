namespace BluetoothLE.Core.BusinessLayer.Communication
{
    /// <summary>
    /// Bluetooth and hearing-instrument link states reported by the adapter and the connection
    /// manager to the application.
    /// </summary>
    public enum EnumBleConnectionState
    {
        Unknown,
        BleUnauthorized,
        BleUnsupported,
        BluetoothTurnedOn,
        BluetoothTurnedOff,
        LeftHiDisconnected,
        RightHiDisconnected,
        OnHiReConnected,
        OnHiReConnectionFailed,
        RfModeConnected,
        RfModeDisconnected,
        AcousticModeFallback,
        FirmwareUpdatReconnectionFailed,
        // The name the Taltalin facade reads for the radio going off.
        BleOff = BluetoothTurnedOff,
        // The name it reads for a hearing aid's link going down (the adapter reports RfModeDisconnected).
        BleDisconnected = RfModeDisconnected
    }
}
