/*
 * Base for the mock services. The constructor stores identity, device and mock data, logs the
 * creation, then calls the abstract InitCharacteristic so each subclass fills the Characteristics
 * list that the lookup methods read from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;
using Foundation.Core.BusinessLayer.Logger;
using BluetoothLE.Core.DeviceMock.Data;

namespace BluetoothLE.Core.DeviceMock.Service
{
    public abstract class MockServiceBase : IService
    {
        private readonly IAdapter _adapter;
        protected readonly IList<ICharacteristic> Characteristics;
        protected readonly IMockData MockData;
        private string LogTag;

        protected MockServiceBase(Guid id, string name, IDevice device, IMockData mockData)
        {
            _adapter = CrossBluetoothLE.Current.Adapter;

            Id = id;
            Name = name;
            Device = device;
            Characteristics = new List<ICharacteristic>();
            MockData = mockData;
            LogTag = $"MockService_{name}";
            var logMessage = $"Init Service with ID - {Id}; Name - {Name}";
            Log.Message($"{LogTag} {logMessage}");
            // This virtual call from the constructor must stay after Characteristics and MockData
            // are assigned; overrides run before any derived constructor body.
            InitCharacteristic();
        }

        public void Dispose()
        {
            _adapter.DisconnectDeviceAsync(Device);
        }

        public Task<IList<ICharacteristic>> GetCharacteristicsAsync()
        {
            // Returns the service's own list rather than a copy, so callers that modify it change
            // the service.
            return Task.FromResult(Characteristics);
        }

        public Task<ICharacteristic> GetCharacteristicAsync(Guid id)
        {
            // Yields null when no characteristic has the given id; with duplicate ids, the first
            // one added wins.
            return Task.FromResult(Characteristics.FirstOrDefault(x => x.Id == id));
        }

        public Guid Id { get; }
        public string Name { get; }
        public bool IsPrimary { get; }
        public IDevice Device { get; }

        protected abstract void InitCharacteristic();
    }
}
