/*
 * Checks how the BLE answer parser decodes hearing-instrument answers: active program info for
 * each firmware version, battery level and bonded devices. It also checks volume and program
 * commands sent through the command manager to mock devices. The constructor builds configuration
 * and device information on an in-memory SQLite database. It registers the answer utilities and
 * the firmware volume tuning in a new container, assigns that container to the shared
 * AutofacContainer.IoCContainer, and only then builds the parser. Mock devices are read through a
 * BleAdapter by service and characteristic id, and Parse decodes the bytes according to the
 * characteristic id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using BluetoothLE.Core.BusinessLayer.AnswerParser;
using BluetoothLE.Core.BusinessLayer.AnswerParser.ActiveProgramInfoParser;
using BluetoothLE.Core.BusinessLayer.Commands;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.DataStructures;
using BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo;
using BluetoothLE.Core.BusinessLayer.DBManager;
using BluetoothLE.Core.BusinessLayer.Fb4H;
using BluetoothLE.Core.BusinessLayer.Manager;
using BluetoothLE.Core.BusinessLayer.Utilities;
using BluetoothLE.Core.DataAccessLayer;
using BluetoothLE.Core.DataLayer;
using BluetoothLE.Core.DeviceMock.Data;
using BluetoothLE.Core.DeviceMock.Device;
using Foundation.Core.BusinessLayer.AnswerParser;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Utilities;
using Plugin.BLE.Abstractions.Contracts;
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
        /// <summary>
        /// Shared by the parser and the volume tuning; a test's FirmwareRevision set here changes
        /// how both read answers.
        /// </summary>
        private readonly DeviceInformationManager _deviceInformation;
        private readonly IBleAnswerParser _parser;
        private readonly FirmwareVolumeTuning _volumeTuning;

        public ActiveProgramInfoTests()
        {
            // One in-memory connection serves both the configuration manager and the
            // device-information repository.
            var sql = new SQLiteConnection(":memory:");
            var config = new FoundationConfigurationManager(sql);
            _deviceInformation = new DeviceInformationManager(config, new DeviceInformationRepository(new BleDataBase(sql)), new DeviceInformationDemoRepository());
            var utils = new AnswerParserUtils();
            var builder = new ContainerBuilder();
            builder.RegisterInstance(utils);
            _volumeTuning = new FirmwareVolumeTuning(_deviceInformation, new BleUtilities(config));
            builder.RegisterInstance(_volumeTuning);
            // Replaces the process-wide container. A test here may swap it again, and each new
            // test instance builds a fresh one in this constructor.
            AutofacContainer.IoCContainer = builder.Build();
            _parser = CreateParser(utils, _deviceInformation);
        }

        /// <summary>
        /// One FirmwareVersionCheck and one ConfigFileParserFactory are shared by the Taltalin HI
        /// parser and the top-level parser. Being internal static, the method can be called from
        /// elsewhere in the test assembly.
        /// </summary>
        internal static IBleAnswerParser CreateParser(AnswerParserUtils utils, IDeviceInformationManager deviceInformation)
        {
            var firmwareCheck = new FirmwareVersionCheck();
            var configFiles = new ConfigFileParserFactory(utils, firmwareCheck);
            var hiParser = new TaltalinHiServiceParser(utils, new ActiveProgramInfoFactory(deviceInformation, firmwareCheck), configFiles, deviceInformation);
            return new BleAnswerParser(new DeviceInfoServiceParser(utils), hiParser, new TerminalIoServiceParser(utils, new Fb4HParser(utils)),
                new BatteryServiceParser(utils), configFiles, new Fb4HParser(utils), new TaltalinBondingServiceParser());
        }

        /// <summary>
        /// Connects to the simulated hearing instrument, reads its active program info and parses
        /// it with the parser of the firmware: version 5, version 6, and an unknown version, which
        /// falls back to the version 6 layout; a revision with its hardware prefix reads as its
        /// version. Volume levels count down from 16 (version 5) or 15.
        /// </summary>
        [Theory]
        [InlineData("5.0", "5.0", "8B821572-0F0C-40BB-B422-3770FA72A864", "8B8225E0-0F0C-40BB-B422-3770FA72A864", 11)]
        [InlineData("6.2", "6.2", "C8F7D5AD-21B2-45B8-87F8-BD49A13EFF49", "C8F7FAC0-21B2-45B8-87F8-BD49A13EFF49", 10)]
        [InlineData("6.2", "9.1", "C8F7D5AD-21B2-45B8-87F8-BD49A13EFF49", "C8F7FAC0-21B2-45B8-87F8-BD49A13EFF49", 11)]
        [InlineData("6.2", "01-02-6.2.3.4", "C8F7D5AD-21B2-45B8-87F8-BD49A13EFF49", "C8F7FAC0-21B2-45B8-87F8-BD49A13EFF49", 10)]
        public async Task ActiveProgramInfoIsReadAndParsedPerFirmware(string firmware, string revision, string service, string characteristic, int volumeLevel)
        {
            // With a stored position of 5: for version 5, 16 − 5 = 11; for 6.2 and the prefixed
            // 6.2 revision, 15 − 5 = 10. The 9.1 row expects 11. The tinnitus position of 3 reads
            // back as 12 in every row (15 − 3).
            var data = new MockData { FirmwareVersion = firmware };
            data.ActiveProgramInfo.CurrentVCPosition = 5;
            data.ActiveProgramInfo.CurrentProgram = 2;
            data.ActiveProgramInfo.CurrentTinitusPosition = 3;
            // The mock is built with one firmware version while device information gets the
            // revision; the 9.1 row makes the two differ.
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

        /// <summary>
        /// Counts timer starts only. Every other member throws NotSupportedException, so the test
        /// fails if the command manager calls one of them.
        /// </summary>
        private class ActiveProgramInfoManager : IActiveProgramInfoManager
        {
            public int TimerStarts;
            public void StartActiveProgramInfoTimer() => TimerStarts++;
            public Task<Dictionary<EnumEarSide, ActiveProgramInfo>> ReadActiveProgramInfo() => throw new System.NotSupportedException();
            public Dictionary<EnumEarSide, ActiveProgramInfo> GetLatestActiveProgramInfo() => throw new System.NotSupportedException();
            public void SaveActiveProgramInfo(Dictionary<EnumEarSide, ActiveProgramInfo> activeProgramInfos) => throw new System.NotSupportedException();
            public Task<bool> RegisterActiveProgramInfo(IDevice hi) => throw new System.NotSupportedException();
            public Task UnRegisterActiveProgramInfo(IDevice hi) => throw new System.NotSupportedException();
        }

        /// <summary>
        /// A volume and a program command reach both simulated firmware 5 hearing instruments,
        /// whose active program info then reports the new volume level and program.
        /// </summary>
        [Fact]
        public async Task VolumeAndProgramCommandsChangeTheHearingInstruments()
        {
            _deviceInformation.FirmwareRevision = "5.0";
            var data = new MockData();
            // Both mock devices share one MockData, so a change through either side shows in the
            // data behind both.
            var his = new PairedHis { LeftHi = new MockDevice(System.Guid.NewGuid(), 0, data), RightHi = new MockDevice(System.Guid.NewGuid(), 1, data) };
            var adapter = new BleAdapter();
            var programInfo = new ActiveProgramInfoManager();
            // The command factory uses the volume tuning built on the device information set to
            // revision 5.0 above.
            var commands = new BleCommandManager(new System.Lazy<IBleAdapter>(() => adapter), new CommandFactory(_volumeTuning), his, programInfo, null);

            Assert.True(await commands.ExecuteCommand(new Command(EnumCommand.Volume, 4, EnumEarSide.Both)));
            Assert.True(await commands.ExecuteCommand(new Command(EnumCommand.Program, 3, EnumEarSide.Both)));

            // Each executed command starts the program info timer once: two commands give two
            // starts.
            Assert.Equal(2, programInfo.TimerStarts);
            foreach (var hi in his.GetList(EnumEarSide.Both))
            {
                // Read back from each side through the same service and characteristic ids as the
                // theory's version 5 row.
                var characteristic = await adapter.GetCharacteristic(await adapter.GetService(hi, "8B821572-0F0C-40BB-B422-3770FA72A864"), "8B8225E0-0F0C-40BB-B422-3770FA72A864");
                ActiveProgramInfo info = _parser.Parse(characteristic.Id.ToString().ToUpper(), await adapter.Read(characteristic));
                // The level and program sent by the commands come back unchanged in each side's
                // answer.
                Assert.Equal(4, info.UserControl.CurrentVcPosition);
                Assert.Equal(3, info.UserControl.CurrentProgram);
            }
        }

        [Fact]
        public void D11ParserReadsTheVersion5Layout()
        {
            // Built directly, without the container; a GainBand1 of 30 in the version 5 byte
            // layout must read back as -2.
            var data = new MockActiveProgramInfoData { CurrentProgram = 4, SoundBalance = 9, GainBand1 = 30 };
            var info = new BluetoothLE.Core.BusinessLayer.AnswerParser.D11.ActiveProgramInfoParser().ParseActiveProgramInfo(data.ToByteArrayFW5());
            Assert.Equal(4, info.UserControl.CurrentProgram);
            Assert.Equal(9, info.UserControl.SoundBalance);
            Assert.Equal(-2, info.TeleAudiology.GainBand1);
        }

        [Theory]
        [InlineData(47, 50)]
        [InlineData(30, 30)]
        [InlineData(50, 50)]
        [InlineData(70, 70)]
        public void BatteryLevelIsRoundedUpToTheNextTenAndExactTensStay(byte reported, int shown)
        {
            // A reported 47 rounds up to the next ten, 50; 30, 50 and 70 are already tens and stay
            // as they are.
            int level = _parser.Parse("00002A19-0000-1000-8000-00805F9B34FB", new[] { reported });
            Assert.Equal(shown, level);
        }

        /// <summary>
        /// A bonded device reported by both ears is listed once, with the handle of the first
        /// report.
        /// </summary>
        [Fact]
        public void BondedDevicesReportedByBothEarsAreMerged()
        {
            // left and right differ only in their first byte and must merge into one entry; other
            // also differs in its second and third bytes and must stay separate.
            BondedDevice left = _parser.Parse("34DFC7CB-5252-430B-BA6D-DF2FE87914E7", new byte[] { 1, 1, 10, 20, 30, 40, 50, 60 });
            BondedDevice right = _parser.Parse("34DFC7CB-5252-430B-BA6D-DF2FE87914E7", new byte[] { 2, 1, 10, 20, 30, 40, 50, 60 });
            BondedDevice other = _parser.Parse("34DFC7CB-5252-430B-BA6D-DF2FE87914E7", new byte[] { 3, 2, 11, 20, 30, 40, 50, 60 });
            var processor = new BondedDeviceProcessor();
            var list = new List<BondedDevice>();
            // MergeBondedDeviceList returns the list to use next, so each result is fed into the
            // following call.
            foreach (var device in new[] { left, right, other })
                list = processor.MergeBondedDeviceList(list, device);

            Assert.Equal(2, list.Count);
            // The merged entry keeps 1, the handle from the left report, which came first.
            Assert.Equal(1, list[0].DeviceHandle);
            Assert.Equal(Foundation.Core.BusinessLayer.Commands.EnumBondedDeviceType.VcsStreaming, list[1].DeviceType);
        }

        /// <summary>
        /// Before any voice-activity summary is stored, the app's registered helper finds no stored
        /// day for a past date to fall on.
        /// </summary>
        [Fact]
        public void PastDateIsNotValidBeforeAnySummaryIsStored()
        {
            // Swaps in the container built from the bonding tests' registrations, since Fb4HUtils
            // is resolved from it.
            AutofacContainer.IoCContainer = BondingTests.BluetoothLeClasses().Build();

            // A date one day back must not count as valid while no summary is stored.
            Assert.False(AutofacContainer.IoCContainer.Resolve<Fb4HUtils>().IsValidDate(System.DateTime.Now.AddDays(-1)));
        }
    }
}
