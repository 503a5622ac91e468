/*
 * Connection lifecycle states, reported by IBLEDevice.State and by Connect and Disconnect results.
 */
namespace BLE {
    public enum BLEDeviceState {
        Disconnected,
        Connecting,
        Connected,
        Disconnecting
    }
}
