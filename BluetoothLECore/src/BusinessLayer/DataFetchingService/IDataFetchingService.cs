/*
 * Pulls bulk data from one Hi device: its configuration file and its Fb4H packages, plus a
 * per-device subscription for new Fb4H data.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BluetoothLE.Core.BusinessLayer.DataStructures;
using Foundation.Core.BusinessLayer.DataStructures;
using Plugin.BLE.Abstractions.Contracts;

namespace BluetoothLE.Core.BusinessLayer.DataFetchingService
{
    /// <summary>
    /// Names the two kinds of data this service fetches.
    /// </summary>
    public enum EnumFileType
    {
        ConfigFile,
        Fb4H
    }
    public interface IDataFetchingService
    {
        Task<ConfigFile> ReadConfigFile(IDevice hiDevice);

        Task<List<Fb4HPackage>> ReadFb4HData(IDevice hiDevice);

        Task<bool> RegisterFb4HNotification(IDevice hiDevice);

        Task UnregisterFb4HNotification(IDevice hiDevice);
    }
}
