/*
 * Handler type for IBLEDevice.OnRSSIReceived, given the device and a float RSSI.
 */
namespace BLE
{
    public delegate void RSSINotify(IBLEDevice device, float rssi);
}
