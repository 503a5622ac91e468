/*
 * Scan callback passed to IBLEManager.StartScanning, given each found device, its advertisement
 * and its RSSI.
 */
namespace BLE {
    public delegate void FoundScannedDevice(IBLEDevice device, BLEAdvertisementPackage advertismentData, int rssi);
}
