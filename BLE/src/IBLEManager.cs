/*
 * Contract for the central manager: adapter State and its change event, scanning with a
 * FoundScannedDevice callback and an optional UUID list, retrieving or creating devices, and host
 * information.
 */
namespace BLE {
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using BLE.HI;
    using Common;

    public interface IBLEManager : IManager {
        Task<List<IBLEDevice>> RetrieveDevices(List<Guid> serviceUUIDs);

        void StartScanning(FoundScannedDevice callback, List<Guid> serviceUUIDs = null);

        bool IsScanning { get; }

        void StopScanning();

        BLEState State { get; }
        
        IBLEDevice CreateDevice(Guid uuid);

        event BLEStateChanged OnStateChanged;

        Task<BLEHostInformation> GetHostInformation();

        PlatformOS Platform { get; }
    }
}
