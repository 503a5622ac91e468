/*
 * Contract for a remote device: name, UUID, MTU, connection and bond state, and discovered
 * services, plus events for state, RSSI, bond and name changes. Connect defaults to timeOut -1 and
 * autoConnect true; DiscoverServices takes an optional UUID list that defaults to null.
 */
namespace BLE {
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IBLEDevice 
    {
        event DeviceStateChanged OnDeviceStateChanged;
        event RSSINotify OnRSSIReceived;
        event DeviceBondStateChanged OnDeviceBondStateChanged;
        event DeviceNameChanged OnDeviceNameChanged;

        String Name { get; }

        Guid UUID { get; }

        uint MTU { get; }
        
        BLEDeviceState State { get; }
        
        BLEBondState BondedState { get; }

        List<IBLEService> Services { get; }
        
        Task<BLEDeviceState> Connect(int timeOut = -1, bool autoConnect = true);
        
        Task<BLEDeviceState> Disconnect();

        Task<List<IBLEService>> DiscoverServices(List<Guid> serviceUUIDs = null);
        
        Task<BLEBondState> CreateBond();

        Task<UInt32> RequestMTU(uint request);
    }
}
