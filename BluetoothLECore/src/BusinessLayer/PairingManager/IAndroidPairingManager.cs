/*
 * Android pairing flow: list discovered Hi devices, optionally without a fresh scan, pair one by
 * id, repair, or unpair.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.Utilities;
using Foundation.Core.BusinessLayer.Configuration;
using Plugin.BLE.Abstractions.Contracts;

namespace BluetoothLE.Core.BusinessLayer.PairingManager
{
    public interface IAndroidPairingManager
    {
        /// <summary>
        /// Defaults to EnumEarSide.Unknown when the caller names no side.
        /// </summary>
        IList<IDevice> GetDevicesToBeConnected(EnumEarSide earSide = EnumEarSide.Unknown);
        Task<IList<DiscoveredHi>> GetDiscoveredDevices(bool isScanningRequired=true);
        /// <summary>
        /// Pair and Repair report an EnumBlePairingStatus instead of throwing away the outcome.
        /// </summary>
        Task<EnumBlePairingStatus> Pair(int id);
        Task<EnumBlePairingStatus> Repair();
        Task Unpair();
    }
}
