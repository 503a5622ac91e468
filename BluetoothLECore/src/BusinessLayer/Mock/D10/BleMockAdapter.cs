/*
 * Acts as a Bluetooth LE adapter that has no device behind it: reads, writes and notifications go
 * to an in-memory mock data object. GetService and GetCharacteristic only record the requested
 * UUIDs in fields. Read, Write, StartNotify and StopNotify ignore their characteristic argument
 * and use the UUIDs recorded last, so callers must select the service and then the characteristic
 * first. Notifications arrive through the mock data's event and go to callbacks stored per
 * characteristic GUID. Discovery, connection and state methods return fixed values or null, or
 * throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BluetoothLE.Core.BusinessLayer.Communication;
using Foundation.Core.BusinessLayer.Logger;
using Plugin.BLE.Abstractions.Contracts;

namespace BluetoothLE.Core.BusinessLayer.Mock.D10
{
    public class BleMockAdapter : IBleAdapter
    {
        private const string LogTag = "BleMockAdapter";
        private readonly ZenonMockData _mockData;
        /// <summary>
        /// Callbacks are keyed by the parsed GUID. Guid equality ignores letter case, so UUID
        /// strings that differ only in case reach the same entry.
        /// </summary>
        private readonly Dictionary<Guid, Action<string, string, byte[]>> _notificationDictionary;
        /// <summary>
        /// Set by GetService and GetCharacteristic and then shared by every later Read, Write and
        /// notify call until the next selection.
        /// </summary>
        private string _characteristicId;
        private string _serviceId;

        public BleMockAdapter(ZenonMockData data)
        {
            _mockData = data;
            _notificationDictionary = new Dictionary<Guid, Action<string, string, byte[]>>();
        }

        public bool GetBleState()
        {
            return true;
        }

        public bool IsDeviceConnected(IDevice device)
        {
            return true;
        }

        public Task<IList<IDevice>> GetDevices(Guid[] guids)
        {
            return null;
        }

        public Task<bool> Connect(IDevice device, bool isAutoConnect = false)
        {
            throw new NotSupportedException();
        }

        public Task<bool> ConnectWithTimeout(IDevice device, int timeOut, bool isAutoConnectable)
        {
            throw new NotSupportedException();
        }

        public Task Disconnect(IDevice device)
        {
            return null;
        }

        public Task<IService> GetService(IDevice connectedDevice, string serviceUuid)
        {
            _serviceId = serviceUuid;
            return null;
        }

        public Task<ICharacteristic> GetCharacteristic(IService service, string characteristicUuid)
        {
            _characteristicId = characteristicUuid;
            return null;
        }

        public async Task<byte[]> Read(ICharacteristic characteristic)
        {
            return await _mockData.Read(_serviceId, _characteristicId);
        }

        public async Task<bool> Write(ICharacteristic characteristic, byte[] dataBytes)
        {
            return await _mockData.Write(_serviceId, _characteristicId, dataBytes);
        }

        public async Task<bool> StartNotify(ICharacteristic characteristic, Action<string, string, byte[]> callback)
        {
            _mockData.ActiveProgramInfoNotifies += CharacValueUpdated;

            // new Guid throws FormatException when the recorded characteristic id is null or not
            // GUID-shaped. If a callback is already stored for this GUID, the new callback is
            // dropped and the first one stays.
            Guid guid = new Guid(_characteristicId);

            if (!_notificationDictionary.ContainsKey(guid))
                _notificationDictionary.Add(new Guid(_characteristicId), callback);

            return true;
        }

        public void StopNotify(ICharacteristic characteristic)
        {
            _notificationDictionary.Remove(new Guid(_characteristicId));
        }

        public void RegisterConnectionState(
            Action<IDevice, EnumBleConnectionState> callback)
        {
        }

        public void UnRegisterConnectionState()
        {
        }

        public List<IDevice> GetPairedDevicesAndroid()
        {
            return null;
        }

        public IList<IDevice> GetConnectedDevices()
        {
            return null;
        }


        /// <summary>
        /// Handler for the mock data's event. It parses the event's UUID, finds the matching
        /// callback and calls it with an empty second argument. When no callback is registered for
        /// that GUID, nothing happens.
        /// </summary>
        private void CharacValueUpdated(string uuid, byte[] answerData)
        {
            Log.Message($"{LogTag} Characteristic Value updated");

            Action<string, string, byte[]> bleIndicationValueChanged;
            _notificationDictionary.TryGetValue(new Guid(uuid), out bleIndicationValueChanged);
            if (bleIndicationValueChanged != null) bleIndicationValueChanged(uuid, string.Empty, answerData);
        }

        public void Reconnect(Guid deviceGuid)
        {
        }
    }
}
