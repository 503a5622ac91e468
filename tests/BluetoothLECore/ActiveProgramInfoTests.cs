using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using BluetoothLE.Core.BusinessLayer.AnswerParser;
using BluetoothLE.Core.BusinessLayer.AnswerParser.ActiveProgramInfoParser;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.DataStructures;
using BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo;
using BluetoothLE.Core.BusinessLayer.DBManager;
using BluetoothLE.Core.BusinessLayer.Manager;
using BluetoothLE.Core.BusinessLayer.Utilities;
using BluetoothLE.Core.DataAccessLayer;
using BluetoothLE.Core.DataLayer;
using BluetoothLE.Core.DeviceMock.Data;
using BluetoothLE.Core.DeviceMock.Device;
using Foundation.Core.BusinessLayer.AnswerParser;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Utilities;
using SQLite;
using Xunit;

namespace Tests.BluetoothLECore
{
    /// <summary>
    /// The answer parsing as the BLE layer joins it: the parsers the factory builds resolve their
    /// utilities from the shared container, so these tests join its collection.
    /// </summary>
    [Collection("AutofacContainer")]
    public class ActiveProgramInfoTests
    {
        private readonly DeviceInformationManager _deviceInformation;
        private readonly IBleAnswerParser _parser;

        public ActiveProgramInfoTests()
        {
            var sql = new SQLiteConnection(":memory:");
            var config = new FoundationConfigurationManager(sql);
            _deviceInformation = new DeviceInformationManager(config, new DeviceInformationRepository(new BleDataBase(sql)), new DeviceInformationDemoRepository());
            var utils = new AnswerParserUtils();
            var firmwareCheck = new FirmwareVersionCheck();
            var builder = new ContainerBuilder();
            builder.RegisterInstance(utils);
            builder.RegisterInstance(new FirmwareVolumeTuning(_deviceInformation, new BleUtilities(config)));
            AutofacContainer.IoCContainer = builder.Build();
            var configFiles = new ConfigFileParserFactory(utils, firmwareCheck);
            var hiParser = new TaltalinHiServiceParser(utils, new ActiveProgramInfoFactory(_deviceInformation, firmwareCheck), configFiles, _deviceInformation);
            _parser = new BleAnswerParser(new DeviceInfoServiceParser(utils), hiParser, new TerminalIoServiceParser(utils, new Fb4HParser(utils)),
                new BatteryServiceParser(utils), configFiles, new Fb4HParser(utils), new TaltalinBondingServiceParser());
        }

        /// <summary>
        /// Connects to the simulated hearing instrument, reads its active program info and parses
        /// it with the parser of the firmware: version 5, version 6, and an unknown version, which
        /// falls back to the version 6 layout. Volume levels count down from 16 (version 5) or 15.
        /// </summary>
        [Theory]
        [InlineData("5.0", "5.0", "8B821572-0F0C-40BB-B422-3770FA72A864", "8B8225E0-0F0C-40BB-B422-3770FA72A864", 11)]
        [InlineData("6.2", "6.2", "C8F7D5AD-21B2-45B8-87F8-BD49A13EFF49", "C8F7FAC0-21B2-45B8-87F8-BD49A13EFF49", 10)]
        [InlineData("6.2", "9.1", "C8F7D5AD-21B2-45B8-87F8-BD49A13EFF49", "C8F7FAC0-21B2-45B8-87F8-BD49A13EFF49", 11)]
        public async Task ActiveProgramInfoIsReadAndParsedPerFirmware(string firmware, string revision, string service, string characteristic, int volumeLevel)
        {
            var data = new MockData { FirmwareVersion = firmware };
            data.ActiveProgramInfo.CurrentVCPosition = 5;
            data.ActiveProgramInfo.CurrentProgram = 2;
            data.ActiveProgramInfo.CurrentTinitusPosition = 3;
            _deviceInformation.FirmwareRevision = revision;
            var hi = new MockDevice(System.Guid.NewGuid(), 0, data);
            var adapter = new BleAdapter();

            Assert.True(await adapter.ConnectWithTimeout(hi, 1000));
            var answer = await adapter.Read(await adapter.GetCharacteristic(await adapter.GetService(hi, service), characteristic));
            ActiveProgramInfo info = _parser.Parse(characteristic, answer);

            Assert.Equal(2, info.UserControl.CurrentProgram);
            Assert.Equal(volumeLevel, info.UserControl.CurrentVcPosition);
            Assert.Equal(12, info.UserControl.TinnitusVc);
        }

        [Fact]
        public void D11ParserReadsTheVersion5Layout()
        {
            var data = new MockActiveProgramInfoData { CurrentProgram = 4, SoundBalance = 9, GainBand1 = 30 };
            var info = new BluetoothLE.Core.BusinessLayer.AnswerParser.D11.ActiveProgramInfoParser().ParseActiveProgramInfo(data.ToByteArrayFW5());
            Assert.Equal(4, info.UserControl.CurrentProgram);
            Assert.Equal(9, info.UserControl.SoundBalance);
            Assert.Equal(-2, info.TeleAudiology.GainBand1);
        }

        /// <summary>
        /// A bonded device reported by both ears is listed once, with the handle of the first
        /// report.
        /// </summary>
        [Fact]
        public void BondedDevicesReportedByBothEarsAreMerged()
        {
            BondedDevice left = _parser.Parse("34DFC7CB-5252-430B-BA6D-DF2FE87914E7", new byte[] { 1, 1, 10, 20, 30, 40, 50, 60 });
            BondedDevice right = _parser.Parse("34DFC7CB-5252-430B-BA6D-DF2FE87914E7", new byte[] { 2, 1, 10, 20, 30, 40, 50, 60 });
            BondedDevice other = _parser.Parse("34DFC7CB-5252-430B-BA6D-DF2FE87914E7", new byte[] { 3, 2, 11, 20, 30, 40, 50, 60 });
            var processor = new BondedDeviceProcessor();
            var list = new List<BondedDevice>();
            foreach (var device in new[] { left, right, other })
                list = processor.MergeBondedDeviceList(list, device);

            Assert.Equal(2, list.Count);
            Assert.Equal(1, list[0].DeviceHandle);
            Assert.Equal(Foundation.Core.BusinessLayer.Commands.EnumBondedDeviceType.VcsStreaming, list[1].DeviceType);
        }
    }
}
