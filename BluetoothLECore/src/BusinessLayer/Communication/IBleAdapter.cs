/*
 * Thin layer over Plugin.BLE: radio state, device lookup, connecting, GATT service and
 * characteristic lookup, read, write and notifications. Callers go from a device to a service by
 * UUID string, then to a characteristic, then read, write or notify on it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.Contracts;

namespace BluetoothLE.Core.BusinessLayer.Communication
{
    public interface IBleAdapter
    {
        bool GetBleState();
        bool IsDeviceConnected(IDevice device);
        /// <summary>
        /// guids defaults to null, so callers may leave out the filter.
        /// </summary>
        Task<IList<IDevice>> GetDevices(Guid[] guids = null);
        IList<IDevice> GetConnectedDevices();
        Task<bool> Connect(IDevice device, bool isAutoConnect = false);
        Task<bool> ConnectWithTimeout(IDevice device, int timeOut, bool isAutoConnectable = false);
        Task Disconnect(IDevice device);
        Task<IService> GetService(IDevice connectedDevice, string serviceUuid);
        Task<ICharacteristic> GetCharacteristic(IService service, string characteristicUuid);
        Task<byte[]> Read(ICharacteristic characteristic);
        Task<bool> Write(ICharacteristic characteristic, byte[] dataBytes);
        /// <summary>
        /// Incoming values reach a callback that takes two strings and the raw bytes. StopNotify
        /// takes the same characteristic to end the subscription.
        /// </summary>
        Task<bool> StartNotify(ICharacteristic characteristic, Action<string, string, byte[]> callback);
        void StopNotify(ICharacteristic characteristic);
        /// <summary>
        /// UnRegisterConnectionState has no parameter, so it cannot single out one callback.
        /// </summary>
        void RegisterConnectionState(Action<IDevice, EnumBleConnectionState> callback);
        void UnRegisterConnectionState();

        List<IDevice> GetPairedDevicesAndroid();

        void Reconnect(Guid deviceGuid);
    }
}
