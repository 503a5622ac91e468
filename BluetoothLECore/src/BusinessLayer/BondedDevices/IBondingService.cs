/*
 * Declares bonded-device handling: listing all bonded devices, asynchronously registering a device
 * (with a success flag) or unregistering it, and starting discovery.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BluetoothLE.Core.BusinessLayer.DataStructures;
using Plugin.BLE.Abstractions.Contracts;

namespace BluetoothLE.Core.BusinessLayer.BondedDevices
{
    public interface IBondingService
    {
        IList<BondedDevice> GetAllBondedDevices();
        Task<bool> RegisterBondedDeviceInfo(IDevice hi);
        Task UnregisterBondedDeviceInfo(IDevice hi);
        void StartBondedDeviceDiscovery();
    }
}
