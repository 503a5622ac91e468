/*
 * Mock Device Information services for the left and right device. The abstract base adds four
 * characteristics common to both sides, encoding the manufacturer name and the hardware, firmware
 * and software versions from the mock data as UTF-8 bytes. Each side's override first calls the
 * base, then appends serial number, device name and model number taken from its own side's values.
 * The result is seven characteristics per service in a fixed order.
 */
using Plugin.BLE.Abstractions.Contracts;
using BluetoothLE.Core.DeviceMock.Characteristic;
using BluetoothLE.Core.DeviceMock.Data;
using static System.Text.Encoding;

namespace BluetoothLE.Core.DeviceMock.Service
{
    internal abstract class MockDeviceInformationServiceBase : MockServiceBase
    {
        protected MockDeviceInformationServiceBase(System.Guid id, string name, IDevice device,
            IMockData mockData) : base(id, name, device, mockData)
        {
        }

        protected override void InitCharacteristic()
        {
            // 0x2A29, 0x2A27, 0x2A26 and 0x2A28 are the standard Bluetooth manufacturer name and
            // hardware, firmware and software revision UUIDs; UTF8.GetBytes throws
            // ArgumentNullException if any of these MockData strings is null, which aborts the
            // service constructor.
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("00002A29-0000-1000-8000-00805F9B34FB"),
                "ManufacturerNameCharacteristic", UTF8.GetBytes(MockData.ManufacturerName), this));
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("00002A27-0000-1000-8000-00805F9B34FB"), "HardwareCharacteristic",
                UTF8.GetBytes(MockData.HardwareVersion), this));
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("00002A26-0000-1000-8000-00805F9B34FB"), "FirmwareCharacteristic",
                UTF8.GetBytes(MockData.FirmwareVersion), this));
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("00002A28-0000-1000-8000-00805F9B34FB"), "SoftwareCharacteristic",
                UTF8.GetBytes(MockData.SoftwareVersion), this));
        }
    }

    internal class MockDeviceInformationServiceLeft : MockDeviceInformationServiceBase
    {
        public MockDeviceInformationServiceLeft(System.Guid id, string name, IDevice device, IMockData mockData) : base(id, name, device, mockData)
        {
        }

        protected override void InitCharacteristic()
        {
            // Calling the base first keeps the four shared characteristics ahead of the
            // side-specific ones in the list returned by GetCharacteristicsAsync.
            base.InitCharacteristic();
            // 0x2A25, 0x2A00 and 0x2A24 are the standard serial number, device name and model
            // number UUIDs; this service fills them from the Left values.
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("00002A25-0000-1000-8000-00805F9B34FB"), "SerialNumberCharacteristic", UTF8.GetBytes(MockData.SerialNumberLeft), this));
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("00002A00-0000-1000-8000-00805F9B34FB"), "DeviceNameCharacteristic", UTF8.GetBytes(MockData.DeviceNameLeft), this));
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("00002A24-0000-1000-8000-00805F9B34FB"), "ModelNumberCharacteristic", UTF8.GetBytes(MockData.ModelNumberLeft), this));
        }
    }

    internal class MockDeviceInformationServiceRight : MockDeviceInformationServiceBase
    {
        public MockDeviceInformationServiceRight(System.Guid id, string name, IDevice device, IMockData mockData) : base(id, name, device, mockData)
        {
        }

        protected override void InitCharacteristic()
        {
            base.InitCharacteristic();
            // Same three UUIDs as the left service, filled from the Right values instead.
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("00002A25-0000-1000-8000-00805F9B34FB"), "SerialNumberCharacteristic", UTF8.GetBytes(MockData.SerialNumberRight), this));
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("00002A00-0000-1000-8000-00805F9B34FB"), "DeviceNameCharacteristic", UTF8.GetBytes(MockData.DeviceNameRight), this));
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("00002A24-0000-1000-8000-00805F9B34FB"), "ModelNumberCharacteristic", UTF8.GetBytes(MockData.ModelNumberRight), this));
        }
    }
}
