/*
 * Bonding progress of a device, reported by IBLEDevice.BondedState.
 */
namespace BLE {
    public enum BLEBondState {
        Unbounded,
        Bonding,
        Bonded,
        Unavailable
    }
}
