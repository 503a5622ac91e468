/*
 * Handler type for IBLEDevice.OnDeviceNameChanged, receiving the renamed device.
 */
namespace BLE {
    public delegate void DeviceNameChanged(IBLEDevice device);
}
