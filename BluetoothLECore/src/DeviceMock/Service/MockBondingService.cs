/*
 * Mock bonding service that builds four characteristics for bonded-device info, device-type input
 * and pairing state, each starting as a single zero byte.
 */
using Plugin.BLE.Abstractions.Contracts;
using BluetoothLE.Core.DeviceMock.Characteristic;
using BluetoothLE.Core.DeviceMock.Data;

namespace BluetoothLE.Core.DeviceMock.Service
{
    internal class MockBondingService : MockServiceBase
    {
        public MockBondingService(System.Guid id, string name, IDevice device, IMockData mockData)
            : base(id, name, device, mockData)
        {
        }

        /// <summary>
        /// Runs from the MockServiceBase constructor, after MockData and the Characteristics list
        /// have been assigned.
        /// </summary>
        protected override void InitCharacteristic()
        {
            // Each value is a fresh one-byte array holding 0, so the four characteristics share no
            // storage with each other or with MockData.
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("6EFAB52E-3002-4764-9430-016CEF4DFC87"),
                "BondedDeviceInfoAccessCommandCharacteristic", new byte[1], this));
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("34DFC7CB-5252-430B-BA6D-DF2FE87914E7"),
                "BondedDeviceInfoCharacteristic", new byte[1], this));
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("62DCC92F-59C2-4228-9A11-C85F18773530"),
                "DeviceTypeInputCharacteristic", new byte[1], this));
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("EBEE6F69-70B6-4BB9-B13B-9BA84953C233"), "PairingStateCharacteristic",
                new byte[1], this));
        }
    }
}
