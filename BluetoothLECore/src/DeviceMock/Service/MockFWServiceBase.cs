/*
 * Mock firmware services in FW5 and FW6 variants for each side. MockFWServiceBase adds the
 * configuration-file, volume, CRC and Fb4H characteristics, and the side bases then add ear,
 * own-id and partner-id characteristics. Each concrete class first creates the advanced control
 * command characteristic and the active-program-info characteristic, then calls down the chain.
 * The command characteristic sits in a shared protected field and is handed to both the
 * config-file and active-program-info characteristics, so it must exist before the base
 * InitCharacteristic runs. Each concrete service ends up with nine characteristics.
 */
using System.Text;
using Plugin.BLE.Abstractions.Contracts;
using BluetoothLE.Core.DeviceMock.Characteristic;
using BluetoothLE.Core.DeviceMock.Data;
using static System.Text.Encoding;

namespace BluetoothLE.Core.DeviceMock.Service
{
    internal abstract class MockFWServiceBase : MockServiceBase
    {
        protected StringBuilder ActiveProgramInfoData;
        protected StringBuilder ConfigFileData;
        /// <summary>
        /// Set by each concrete FW5/FW6 override before it calls base.InitCharacteristic, and read
        /// by MockFWServiceBase.InitCharacteristic, which would pass null to the config-file
        /// characteristic if that order were reversed.
        /// </summary>
        protected MockCharacteristicBase AdvancedControlCommandCharacteristic;

        protected MockFWServiceBase(System.Guid id, string name, IDevice device, IMockData mockData)
            : base(id, name, device, mockData)
        {
        }

        protected override void InitCharacteristic()
        {
            // Fetched once so the config-file characteristic and the CRC bytes come from the same
            // array.
            var configData = MockData.GetConfigurationFile();

            Characteristics.Add(new MockConfigFileCharacteristic(System.Guid.Parse("C8F76C20-21B2-45B8-87F8-BD49A13EFF49"),
                "ConfigurationFileCharacteristic", configData, this, AdvancedControlCommandCharacteristic));
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("8B820C6D-0F0C-40BB-B422-3770FA72A864"), "ObleVolumeCharacteristic",
                new byte[1], this));
            // The CRC value is the first three config bytes in reverse order, so a file starting
            // 0x11, 0x22, 0x33 gives 0x33, 0x22, 0x11; a file shorter than three bytes throws
            // IndexOutOfRangeException here.
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("8B823656-0F0C-40BB-B422-3770FA72A864"), "CRCCharacteristic",
                new[] { configData[2], configData[1], configData[0] }, this));
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("C8F73C59-21B2-45B8-87F8-BD49A13EFF49"), "Fb4HCharacteristic", new byte[1],
                this));
        }
    }

    internal abstract class MockFWServiceBaseLeft : MockFWServiceBase
    {
        protected MockFWServiceBaseLeft(System.Guid id, string name, IDevice device, IMockData mockData)
            : base(id, name, device, mockData)
        {
        }

        protected override void InitCharacteristic()
        {
            base.InitCharacteristic();
            // Left side: ear byte 0, HiId from the left MAC string and PartnerId from the right
            // one, both as UTF-8 text.
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("8B8246C8-0F0C-40BB-B422-3770FA72A864"), "EarCharacteristic", new byte[1], this));
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("8B82F55D-0F0C-40BB-B422-3770FA72A864"), "HiIdCharacteristic",
                UTF8.GetBytes(MockData.MACAdressLeft), this));
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("8B820369-0F0C-40BB-B422-3770FA72A864"), "PartnerIdCharacteristic",
                UTF8.GetBytes(MockData.MACAdressRight), this));
        }
    }

    internal class MockFW5ServiceLeft : MockFWServiceBaseLeft
    {
        public MockFW5ServiceLeft(System.Guid id, string name, IDevice device, IMockData mockData) : base(id, name, device, mockData)
        {
        }

        protected override void InitCharacteristic()
        {
            // Created with a null value and assigned to the shared field before anything else,
            // because MockActiveProgramInfoFW5 below and the config-file characteristic added in
            // the base both receive this reference.
            AdvancedControlCommandCharacteristic = new MockCharacteristicBase(System.Guid.Parse("C8F76C2C-21B2-45B8-87F8-BD49A13EFF49"),
                nameof(AdvancedControlCommandCharacteristic), null, this);

            Characteristics.Add(AdvancedControlCommandCharacteristic);
            Characteristics.Add(new MockActiveProgramInfoFW5(System.Guid.Parse("8B8225E0-0F0C-40BB-B422-3770FA72A864"),
                "ActiveProgramInfoCharacteristicFW5Left", MockData.GetActiveProgramInfo(), this, AdvancedControlCommandCharacteristic));
            // Called last, so the command and active-program-info characteristics lead the list
            // and the shared field is already set.
            base.InitCharacteristic();
        }
    }

    internal class MockFW6ServiceLeft : MockFWServiceBaseLeft
    {
        public MockFW6ServiceLeft(System.Guid id, string name, IDevice device, IMockData mockData) : base(id, name, device, mockData)
        {
        }

        protected override void InitCharacteristic()
        {
            // FW6 differs from FW5 only in the UUIDs of the command and active-program-info
            // characteristics and in using MockActiveProgramInfoFW6; the ordering constraint is
            // the same.
            AdvancedControlCommandCharacteristic = new MockCharacteristicBase(System.Guid.Parse("C8F74FFB-21B2-45B8-87F8-BD49A13EFF49"),
                nameof(AdvancedControlCommandCharacteristic), null, this);

            Characteristics.Add(AdvancedControlCommandCharacteristic);
            Characteristics.Add(new MockActiveProgramInfoFW6(System.Guid.Parse("C8F7FAC0-21B2-45B8-87F8-BD49A13EFF49"),
                "ActiveProgramInfoCharacteristicFW6Left", MockData.GetActiveProgramInfo(), this, AdvancedControlCommandCharacteristic));
            base.InitCharacteristic();
        }
    }

    internal abstract class MockFWServiceBaseRight : MockFWServiceBase
    {
        protected MockFWServiceBaseRight(System.Guid id, string name, IDevice device, IMockData mockData)
            : base(id, name, device, mockData)
        {
        }

        protected override void InitCharacteristic()
        {
            base.InitCharacteristic();
            // The right-side ear byte is 1 instead of 0, and HiId and PartnerId swap the two MAC
            // strings compared with the left base.
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("8B8246C8-0F0C-40BB-B422-3770FA72A864"), "EarCharacteristic",  new byte[1] { 1 }, this));
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("8B82F55D-0F0C-40BB-B422-3770FA72A864"), "HiIdCharacteristic",
                UTF8.GetBytes(MockData.MACAdressRight), this));
            Characteristics.Add(new MockCharacteristicBase(System.Guid.Parse("8B820369-0F0C-40BB-B422-3770FA72A864"), "PartnerIdCharacteristic",
                UTF8.GetBytes(MockData.MACAdressLeft), this));
        }
    }

    internal class MockFW5ServiceRight : MockFWServiceBaseRight
    {
        public MockFW5ServiceRight(System.Guid id, string name, IDevice device, IMockData mockData) : base(id, name, device, mockData)
        {
        }

        protected override void InitCharacteristic()
        {
            // Same UUID and null initial value as the left FW5 service; only the
            // active-program-info name differs.
            AdvancedControlCommandCharacteristic = new MockCharacteristicBase(System.Guid.Parse("C8F76C2C-21B2-45B8-87F8-BD49A13EFF49"),
                nameof(AdvancedControlCommandCharacteristic), null, this);

            Characteristics.Add(AdvancedControlCommandCharacteristic);
            Characteristics.Add(new MockActiveProgramInfoFW5(System.Guid.Parse("8B8225E0-0F0C-40BB-B422-3770FA72A864"),
                "ActiveProgramInfoCharacteristicFW5Right", MockData.GetActiveProgramInfo(), this, AdvancedControlCommandCharacteristic));
            base.InitCharacteristic();
        }
    }

    internal class MockFW6ServiceRight : MockFWServiceBaseRight
    {
        public MockFW6ServiceRight(System.Guid id, string name, IDevice device, IMockData mockData) : base(id, name, device, mockData)
        {
        }

        protected override void InitCharacteristic()
        {
            // Must be assigned before base.InitCharacteristic, as on the left FW6 service.
            AdvancedControlCommandCharacteristic = new MockCharacteristicBase(System.Guid.Parse("C8F74FFB-21B2-45B8-87F8-BD49A13EFF49"),
                nameof(AdvancedControlCommandCharacteristic), null, this);

            Characteristics.Add(AdvancedControlCommandCharacteristic);
            Characteristics.Add(new MockActiveProgramInfoFW6(System.Guid.Parse("C8F7FAC0-21B2-45B8-87F8-BD49A13EFF49"),
                "ActiveProgramInfoCharacteristicFW6Right", MockData.GetActiveProgramInfo(), this, AdvancedControlCommandCharacteristic));
            base.InitCharacteristic();
        }
    }
}
