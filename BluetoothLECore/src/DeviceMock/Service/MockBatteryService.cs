/*
 * Mock battery services for the left and right device, each exposing a single battery-level
 * characteristic whose one byte is taken from the shared mock data when the service is built.
 */
using Plugin.BLE.Abstractions.Contracts;
using BluetoothLE.Core.DeviceMock.Characteristic;
using BluetoothLE.Core.DeviceMock.Data;

namespace BluetoothLE.Core.DeviceMock.Service
{
    /// <summary>
    /// Adds nothing to MockServiceBase; the left and right classes below differ only in which
    /// battery byte they read.
    /// </summary>
    internal abstract class MockBatteryServiceBase : MockServiceBase
    {
        protected MockBatteryServiceBase(System.Guid id, string name, IDevice device, IMockData mockData)
            : base(id, name, device, mockData)
        {
        }
    }

    internal class MockBatteryServiceRight : MockBatteryServiceBase
    {
        public MockBatteryServiceRight(System.Guid id, string name, IDevice device, IMockData mockData) : base(id, name, device, mockData)
        {
        }

        protected override void InitCharacteristic()
        {
            // 0x2A19 is the standard Bluetooth Battery Level characteristic; the byte is copied
            // into a new array at construction, so later changes to MockData.BatteryRight do not
            // reach it.
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("00002A19-0000-1000-8000-00805F9B34FB"), "BatteryCharacteristics",
                new byte[] { MockData.BatteryRight }, this));
        }
    }

    internal class MockBatteryServiceLeft : MockBatteryServiceBase
    {
        public MockBatteryServiceLeft(System.Guid id, string name, IDevice device, IMockData mockData) : base(id, name, device, mockData)
        {
        }

        protected override void InitCharacteristic()
        {
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("00002A19-0000-1000-8000-00805F9B34FB"), "BatteryCharacteristics",
                new byte[] { MockData.BatteryLeft }, this));
        }
    }
}
