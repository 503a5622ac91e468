/*
 * Handler type for IBLEManager.OnStateChanged, given the adapter's new BLEState.
 */
namespace BLE {
    public delegate void BLEStateChanged(BLEState state);
}
