/*
 * Mock terminal I/O service exposing no characteristics, so lookups return an empty list or null.
 */
using Plugin.BLE.Abstractions.Contracts;
using BluetoothLE.Core.DeviceMock.Data;

namespace BluetoothLE.Core.DeviceMock.Service
{
    internal class MockTerminalIoService : MockServiceBase
    {
        public MockTerminalIoService(System.Guid id, string name, IDevice device, IMockData mockData)
            : base(id, name, device, mockData)
        {
        }

        /// <summary>
        /// Left empty, so the list created in MockServiceBase stays empty.
        /// </summary>
        protected override void InitCharacteristic()
        {
        }
    }
}
