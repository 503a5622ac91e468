namespace BLE {
    /// <summary>
    /// Whether the Bluetooth adapter is on.
    /// </summary>
    public enum BLEState {
        Off,
        On
    }
}
