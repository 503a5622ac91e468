namespace BLE {
    /// <summary>
    /// Whether the Bluetooth adapter is on; UNSUPPORTED where the phone has none.
    /// </summary>
    public enum BLEState {
        Off,
        On,
        UNSUPPORTED
    }
}
