/*
 * Handler type for IBLEDevice.OnDeviceBondStateChanged; read BondedState from the device passed.
 */
namespace BLE {
    public delegate void DeviceBondStateChanged(IBLEDevice device);
}
