/*
 * Mock MFi authentication service with no characteristics, so GetCharacteristicsAsync yields an
 * empty list and GetCharacteristicAsync returns null for any id.
 */
using Plugin.BLE.Abstractions.Contracts;
using BluetoothLE.Core.DeviceMock.Data;

namespace BluetoothLE.Core.DeviceMock.Service
{
    internal class MockMfiAuthenticationService : MockServiceBase
    {
        public MockMfiAuthenticationService(System.Guid id, string name, IDevice device, IMockData mockData)
            : base(id, name, device, mockData)
        {
        }

        protected override void InitCharacteristic()
        {
        }
    }
}
