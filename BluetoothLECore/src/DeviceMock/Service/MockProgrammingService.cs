/*
 * Mock programming service with an empty characteristic list, so any GetCharacteristicAsync call
 * on it returns null.
 */
using Plugin.BLE.Abstractions.Contracts;
using BluetoothLE.Core.DeviceMock.Data;

namespace BluetoothLE.Core.DeviceMock.Service
{
    internal class MockProgrammingService : MockServiceBase
    {
        public MockProgrammingService(System.Guid id, string name, IDevice device, IMockData mockData)
            : base(id, name, device, mockData)
        {
        }

        protected override void InitCharacteristic()
        {
        }
    }
}
