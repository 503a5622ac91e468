/*
 * Simulates pairing without a real device link. Pair first reads a fixed series of
 * device-information characteristics through the adapter and writes each parsed value onto the
 * device information manager. It then takes canned byte arrays from the mock data for the
 * configuration file and the active program info and parses them. Each decode goes through the
 * answer parser, keyed by the same string that selected or looked up the bytes, so the adapter,
 * parser and mock data must agree on those keys. Pair reports success whenever no step throws, and
 * Unpair is not supported.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BluetoothLE.Core.BusinessLayer.AnswerParser;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.DBManager;
using BluetoothLE.Core.BusinessLayer.PairingManager;
using BluetoothLE.Core.BusinessLayer.Configuration;
using BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DataStructures;
using Plugin.BLE.Abstractions.Contracts;

namespace BluetoothLE.Core.BusinessLayer.Mock.D10
{
    public class BleMockPairingManager : IBlePairingManager
    {
        private readonly IBleAdapter _bleAdapter;
        private readonly IBleAnswerParser _bleAnswerParser;
        private readonly IDeviceInformationManager _deviceInformationManager;
        /// <summary>
        /// Holds the canned byte arrays, looked up by key, for the configuration-file and
        /// active-program reads in Pair.
        /// </summary>
        private readonly ZenonMockData _mockData;

        /// <summary>
        /// Only stores the four dependencies with no null checks, so a null argument surfaces later
        /// as an exception inside Pair.
        /// </summary>
        public BleMockPairingManager(IBleAdapter bleAdapter, IBleAnswerParser answerParser,
            ZenonMockData mockData, IDeviceInformationManager devInfoManager)
        {
            _bleAdapter = bleAdapter;
            _bleAnswerParser = answerParser;
            _deviceInformationManager = devInfoManager;
            _mockData = mockData;
        }

        /// <summary>
        /// The devices argument is never read. The result is PairingSuccess unless a read or parse
        /// throws, and then the exception comes out of the returned task instead.
        /// </summary>
        public async Task<EnumBlePairingStatus> Pair(IList<IDevice> devices = null)
        {
            // Awaited, so the reads have finished when Pair returns and any exception they throw
            // reaches the caller.
            await DeviceInfoService();

            var configFiles = new Dictionary<EnumEarSide, ConfigFile>();
            byte[] configFileBytes;
            // If the key is absent, TryGetValue leaves configFileBytes null, and that null is what
            // Parse receives.
            _mockData._terminalIoService.TryGetValue("8B82B999-0F0C-40BB-B422-3770FA72A864", out configFileBytes);
            ConfigFile configFile = _bleAnswerParser.Parse("CONFIGURATION-FILE", configFileBytes);
            // The single parsed file is stored under Bilateral, so both ears share one
            // configuration on this path.
            configFiles.Add(EnumEarSide.Bilateral, configFile);

            byte[] activeProgramInfoByte;
            // Same lookup-then-parse pattern as the configuration file, with the dictionary key
            // also serving as the parser key.
            _mockData._taltalinHiService.TryGetValue(TaltalinHiService.ActiveProgramInfo, out activeProgramInfoByte);
            ActiveProgramInfo activeProgramInfo = _bleAnswerParser.Parse(TaltalinHiService.ActiveProgramInfo, activeProgramInfoByte);

            // Reached only after every awaited read and every parse above has finished without
            // throwing.
            return EnumBlePairingStatus.PairingSuccess;
        }

        public Task Unpair()
        {
            // Because the method is not async, callers get NotSupportedException from the call
            // itself rather than from an awaited task.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Runs seven select-read-parse steps strictly in sequence, each awaiting its read before
        /// the next selection. Within a step, the UUID passed to GetCharacteristic is the same one
        /// passed to Parse, so when steps are added or reordered, a step's select, read and parse
        /// must stay together with matching UUIDs.
        /// </summary>
        private async Task DeviceInfoService()
        {
            // The service is selected once, before any characteristic selection that follows.
            _bleAdapter.GetService(null, "0000180A-0000-1000-8000-00805F9B34FB");
            _bleAdapter.GetCharacteristic(null, "00002A00-0000-1000-8000-00805F9B34FB");
            var deviceNameByte = await _bleAdapter.Read(null);
            _deviceInformationManager.DeviceName = _bleAnswerParser.Parse("00002A00-0000-1000-8000-00805F9B34FB", deviceNameByte);

            _bleAdapter.GetCharacteristic(null, "00002A29-0000-1000-8000-00805F9B34FB");
            var manufacturerNameByte = await _bleAdapter.Read(null);
            _deviceInformationManager.ManufacturerName = _bleAnswerParser.Parse("00002A29-0000-1000-8000-00805F9B34FB", manufacturerNameByte);

            _bleAdapter.GetCharacteristic(null, "00002A24-0000-1000-8000-00805F9B34FB");
            var modelNumberStringByteR = await _bleAdapter.Read(null);
            _deviceInformationManager.ModelNumberRight =
                _bleAnswerParser.Parse("00002A24-0000-1000-8000-00805F9B34FB", modelNumberStringByteR);
            // Only one model-number read is made; the left value is copied from the right after
            // the right is set.
            _deviceInformationManager.ModelNumberLeft = _deviceInformationManager.ModelNumberRight;

            _bleAdapter.GetCharacteristic(null, "00002A27-0000-1000-8000-00805F9B34FB");
            var hardwareRevisionByte = await _bleAdapter.Read(null);
            _deviceInformationManager.HardwareRevision =
                _bleAnswerParser.Parse("00002A27-0000-1000-8000-00805F9B34FB", hardwareRevisionByte);

            _bleAdapter.GetCharacteristic(null, "00002A26-0000-1000-8000-00805F9B34FB");
            var firmwareRevisionByte = await _bleAdapter.Read(null);
            _deviceInformationManager.FirmwareRevision =
                _bleAnswerParser.Parse("00002A26-0000-1000-8000-00805F9B34FB", firmwareRevisionByte);

            _bleAdapter.GetCharacteristic(null, "00002A28-0000-1000-8000-00805F9B34FB");
            var softwareRevisionByte = await _bleAdapter.Read(null);
            _deviceInformationManager.SoftwareRevision =
                _bleAnswerParser.Parse("00002A28-0000-1000-8000-00805F9B34FB", softwareRevisionByte);

            _bleAdapter.GetCharacteristic(null, "00002A25-0000-1000-8000-00805F9B34FB");
            var serialNumberStringByte = await _bleAdapter.Read(null);
            _deviceInformationManager.SerialNumber =
                _bleAnswerParser.Parse("00002A25-0000-1000-8000-00805F9B34FB", serialNumberStringByte);
        }
    }
}
