/*
 * Handler type for IBLEDevice.OnDeviceStateChanged, receiving the device whose State changed.
 */
namespace BLE {
    public delegate void DeviceStateChanged(IBLEDevice device);
}
