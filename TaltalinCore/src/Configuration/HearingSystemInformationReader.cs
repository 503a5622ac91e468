/*
 * Drives the read of a connected hearing system and reports each step through
 * ReadingStatusCallback. ReadHearingSystemInformation refuses overlapping reads and races Read
 * against a timeout. Read resolves the aids' devices and, on a full read, checks each firmware and
 * hands the devices to the pairing manager. It then takes the stored config file and the active
 * program into the HearingSystem. A read that is not full relies on a configuration stored by an
 * earlier full read. CheckCrc, the revision reads and DeleteStoredHearingSystem are separate entry
 * points on the same stores and adapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BluetoothLE.Core.BusinessLayer.AnswerParser;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.Configuration;
using BluetoothLE.Core.BusinessLayer.PairingManager;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Logger;
using Foundation.Core.BusinessLayer.Utilities;
using Plugin.BLE.Abstractions.Contracts;
using Taltalin.Core.Bluetooth.Adapter;
using Taltalin.Core.Bootstrapper;
using Taltalin.Core.Data;
using Taltalin.Core.Devices;
using Taltalin.Core.Program;
using Taltalin.Core.Utils;

namespace Taltalin.Core.Configuration
{
    /// <summary>
    /// Reads the information and the configuration of a connected hearing system over BLE: a full
    /// read lets the Bluetooth LE layer validate the instruments and read, merge and store their
    /// configuration files; both reads then take the stored configuration and the selected program
    /// into the hearing system.
    /// </summary>
    internal class HearingSystemInformationReader
    {
        /// <summary>
        /// The first three are read from the device information service, CrcConfigFile from the
        /// Taltalin HI service.
        /// </summary>
        private const string DeviceInformationService = "0000180A-0000-1000-8000-00805F9B34FB";
        private const string FirmwareRevision = "00002A26-0000-1000-8000-00805F9B34FB";
        private const string SoftwareRevision = "00002A28-0000-1000-8000-00805F9B34FB";
        private const string CrcConfigFile = "8B823656-0F0C-40BB-B422-3770FA72A864";

        /// <summary>
        /// Firmware majors older than this one are not supported.
        /// </summary>
        private const int OldestSupportedFirmware = 5;

        private readonly ExtendedBleAdapter _bleAdapter;
        private readonly IBleAnswerParser _bleAnswerParser;
        private readonly IBlePairingManager _blePairingManager;
        private readonly IConfigFileManager _configFileManager;
        private readonly IProgramManager _programManager;
        private readonly IActiveProgramInfoManager _activeProgramInfoManager;
        private readonly IFirmwareVersionCheck _firmwareVersionCheck;
        /// <summary>
        /// Status holder written at each step; when a read fails, the last step reached stays in
        /// it.
        /// </summary>
        private readonly ReadingStatusCallback _readingStatusCallback;

        /// <summary>
        /// The time in milliseconds a whole read may take.
        /// </summary>
        private int _readingTimeout = 60000;
        /// <summary>
        /// Set for the length of one ReadHearingSystemInformation call, so a second call returns
        /// ReadingInProgress at once.
        /// </summary>
        private bool _isReading;

        /// <summary>
        /// All collaborators come from TelririaAutofacContainer, so the container must be set up
        /// before a reader is created.
        /// </summary>
        public HearingSystemInformationReader()
        {
            _bleAdapter = TelririaAutofacContainer.Resolve<ExtendedBleAdapter>();
            _bleAnswerParser = TelririaAutofacContainer.Resolve<IBleAnswerParser>();
            _blePairingManager = TelririaAutofacContainer.Resolve<IBlePairingManager>();
            _configFileManager = TelririaAutofacContainer.Resolve<IConfigFileManager>();
            _programManager = TelririaAutofacContainer.Resolve<IProgramManager>();
            _activeProgramInfoManager = TelririaAutofacContainer.Resolve<IActiveProgramInfoManager>();
            _firmwareVersionCheck = TelririaAutofacContainer.Resolve<IFirmwareVersionCheck>();
            _readingStatusCallback = TelririaAutofacContainer.Resolve<ReadingStatusCallback>();
        }

        /// <summary>
        /// Applies to reads started after the call. The value goes to Task.Delay: -1 waits without
        /// limit, and a lower value makes Task.Delay throw, which the read reports as
        /// ReadingFailed.
        /// </summary>
        public void SetReadingTimeout(int time)
        {
            _readingTimeout = time;
        }

        public async Task<ReadingResult> ReadHearingSystemInformation(HearingSystem hearingSystem, bool fullRead)
        {
            if (_isReading)
            {
                return ReadingResult.ReadingInProgress;
            }

            _isReading = true;
            try
            {
                _readingStatusCallback.ReadingStatus = ReadingStatus.Starting;
                var reading = Read(hearingSystem, fullRead);
                // The read is started first and then raced against the delay. On timeout the
                // method returns without cancelling it, so Read can still go on and set statuses.
                if (await Task.WhenAny(reading, Task.Delay(_readingTimeout)) != reading)
                {
                    _readingStatusCallback.ReadingStatus = ReadingStatus.ReadingTimeOut;
                    return ReadingResult.ReadingTimedOut;
                }

                // Already complete here; awaiting it yields the result or rethrows Read's
                // exception into the catch below.
                var result = await reading;
                if (result == ReadingResult.ReadingSuccess)
                {
                    // Only success sets Completed; on other results the status stays at the step
                    // Read last set.
                    _readingStatusCallback.ReadingStatus = ReadingStatus.Completed;
                }

                return result;
            }
            catch (Exception e)
            {
                // Any exception, from Read or the delay, is logged and turned into ReadingFailed.
                Log.Exception(e);
                return ReadingResult.ReadingFailed;
            }
            finally
            {
                _isReading = false;
            }
        }

        private async Task<ReadingResult> Read(HearingSystem hearingSystem, bool fullRead)
        {
            _readingStatusCallback.ReadingStatus = ReadingStatus.Reading;
            var devices = GetDevices(hearingSystem);

            _readingStatusCallback.ReadingStatus = ReadingStatus.ValidatingHearingSystem;
            // GetDevices gives null both for an aid without a device and for a system without
            // aids, and both fail validation.
            if (devices == null)
            {
                return ReadingResult.ValidationFailed;
            }

            if (fullRead)
            {
                // Every device's firmware is checked before pairing, and the first unsupported one
                // ends the read, so pairing only sees supported firmware.
                foreach (var device in devices)
                {
                    if (!IsFirmwareSupported(await ReadFirmwareVersion(device)))
                    {
                        return ReadingResult.FirmwareNotSupported;
                    }
                }

                var pairingStatus = await _blePairingManager.Pair(devices);
                // Any other status goes through ToReadingResult, e.g. PairingTimeOut gives
                // ReadingTimedOut.
                if (pairingStatus != EnumBlePairingStatus.PairingSuccess)
                {
                    Log.Warning($"HearingSystemInformationReader: the hearing system was not read ({pairingStatus})");
                    return ToReadingResult(pairingStatus);
                }
            }

            _readingStatusCallback.ReadingStatus = ReadingStatus.ReadingHearingSystemConfiguration;
            // Taken from the store, not the devices: on a full read it is what pairing just
            // stored, otherwise what an earlier read left.
            var configFile = _configFileManager.GetConfigFile();
            if (configFile == null || hearingSystem.Configuration == null)
            {
                return ReadingResult.HearingSystemConfigurationInvalid;
            }

            // The stored flags say decoupled and the hearing system says coupled, so both are
            // inverted.
            hearingSystem.Configuration.IsVolumeCoupled = !configFile.VcDecoupled;
            hearingSystem.Configuration.IsTinnitusCoupled = !configFile.TinnitusDecoupled;
            // Ids and name labels are cast to byte, and the new list, ordered by ProgramID as
            // GetConfigFile returns it, replaces any earlier one.
            hearingSystem.Configuration.ProgramList = configFile.ProgramList
                .Select(program => new HearingSystemProgram
                {
                    ProgramId = (byte)program.ProgramID,
                    ProgramNameLabel = (byte)program.ProgramNameLabel
                })
                .ToList();

            _readingStatusCallback.ReadingStatus = ReadingStatus.ReadingSelectedProgram;
            // The result may be null or hold null values; the first non-null value decides the
            // selection, so one answering entry is enough.
            var activeProgramInfo = (await _activeProgramInfoManager.ReadActiveProgramInfo())?.Values.FirstOrDefault(x => x != null);
            if (activeProgramInfo == null)
            {
                return ReadingResult.SelectedProgramReadingFailed;
            }

            foreach (var program in hearingSystem.Configuration.ProgramList)
            {
                // Exactly the programs whose id equals the current program are selected: current
                // program 2 selects program 2 and clears all others. If none matches, none is
                // selected, yet the read still succeeds.
                program.IsSelected = program.ProgramId == activeProgramInfo.UserControl.CurrentProgram;
            }

            return ReadingResult.ReadingSuccess;
        }

        /// <summary>
        /// The devices of the hearing system's aids, left first; null when an aid has no device in
        /// reach or the system has no aid.
        /// </summary>
        private static IList<IDevice> GetDevices(HearingSystem hearingSystem)
        {
            var devices = new List<IDevice>();
            // A null hearingSystem makes both entries null, so the list ends empty and the result
            // is null. A system with only one aid gives a list of one.
            foreach (var hearingAid in new[] { hearingSystem?.LeftHearingAid, hearingSystem?.RightHearingAid })
            {
                if (hearingAid == null)
                {
                    continue;
                }

                var device = DeviceResolver.ResolvePairedIDeviceForId(hearingAid.Guid);
                if (device == null)
                {
                    return null;
                }

                devices.Add(device);
            }

            return devices.Count == 0 ? null : devices;
        }

        private bool IsFirmwareSupported(string firmwareRevision)
        {
            int major;
            // The version check extracts the major part from the revision and it is parsed here.
            // Text that is not a whole number counts as unsupported; major 6 passes and 4 fails.
            return int.TryParse(_firmwareVersionCheck.GetFirmwareVersion(FirmwareVersionType.Major, firmwareRevision), out major)
                   && major >= OldestSupportedFirmware;
        }

        private static ReadingResult ToReadingResult(EnumBlePairingStatus pairingStatus)
        {
            // Any status not listed here gives ReadingFailed.
            switch (pairingStatus)
            {
                case EnumBlePairingStatus.FirmwareValidationFailed:
                    return ReadingResult.FirmwareNotSupported;
                case EnumBlePairingStatus.HiValidationFailed:
                case EnumBlePairingStatus.SameEarSideConnected:
                case EnumBlePairingStatus.InvalidHiPairConnected:
                case EnumBlePairingStatus.CrcAuthenticationFailed:
                case EnumBlePairingStatus.BrandAuthenticationFailed:
                case EnumBlePairingStatus.NeutralBrandAuthenticationFailed:
                    return ReadingResult.ValidationFailed;
                case EnumBlePairingStatus.ConfigFileIsInValid:
                case EnumBlePairingStatus.ConfigMergeFailed:
                    return ReadingResult.HearingSystemConfigurationInvalid;
                case EnumBlePairingStatus.ActiveProgramInfoReadFailed:
                    return ReadingResult.SelectedProgramReadingFailed;
                case EnumBlePairingStatus.PairingTimeOut:
                    return ReadingResult.ReadingTimedOut;
                case EnumBlePairingStatus.PairingInProgress:
                    return ReadingResult.ReadingInProgress;
                default:
                    return ReadingResult.ReadingFailed;
            }
        }

        /// <summary>
        /// True when the checksum of a hearing aid's configuration differs from the stored one, or
        /// when no configuration is stored.
        /// </summary>
        public async Task<bool> CheckCrc(HearingSystem hearingSystem)
        {
            var configFile = _configFileManager.GetConfigFile();
            if (configFile == null)
            {
                return true;
            }

            // Left is checked first, and a mismatch there returns without reading the right aid. A
            // side without an aid is not compared.
            if (hearingSystem?.LeftHearingAid != null && await ReadCrc(hearingSystem.LeftHearingAid) != configFile.CrcLeft)
            {
                return true;
            }

            // With no aids at all the result is false.
            return hearingSystem?.RightHearingAid != null && await ReadCrc(hearingSystem.RightHearingAid) != configFile.CrcRight;
        }

        private async Task<int> ReadCrc(HearingAid hearingAid)
        {
            var device = DeviceResolver.ResolvePairedIDeviceForId(hearingAid.Guid);
            if (device == null)
            {
                // A device that can't be resolved reads as 0, so it counts as changed unless the
                // stored checksum is also 0; e.g. a stored 513 against 0 gives true.
                return 0;
            }

            // Failures of the service lookup or of the read are not caught here and reach
            // CheckCrc's caller.
            var taltalinHiService = await _bleAdapter.GetService(device, Services.TaltalinHi);
            var crcCharacteristic = await _bleAdapter.GetCharacteristic(taltalinHiService, CrcConfigFile);
            return _bleAnswerParser.Parse(CrcConfigFile, await _bleAdapter.Read(crcCharacteristic));
        }

        /// <summary>
        /// Forgets the stored configuration, its programs and the stored hearing system.
        /// </summary>
        public Task DeleteStoredHearingSystem()
        {
            // The config file, the programs and the stored system are cleared one after another
            // without a transaction. The work is synchronous, and the returned task is already
            // complete.
            _configFileManager.DeleteConfigFile();
            _programManager.DeleteAllPrograms();
            HearingSystemRepository.StoreHearingSystem(null);
            return Task.CompletedTask;
        }

        public Task<string> ReadFirmwareVersion(IDevice device)
        {
            return ReadDeviceInformation(device, FirmwareRevision);
        }

        public Task<string> ReadSoftwareRevision(IDevice device)
        {
            return ReadDeviceInformation(device, SoftwareRevision);
        }

        /// <summary>
        /// Reads a string of the device information service; null when there is no device or the
        /// read fails.
        /// </summary>
        private async Task<string> ReadDeviceInformation(IDevice device, string uuid)
        {
            if (device == null)
            {
                return null;
            }

            try
            {
                var service = await _bleAdapter.GetService(device, DeviceInformationService);
                var characteristic = await _bleAdapter.GetCharacteristic(service, uuid);
                // As in ReadCrc, the answer parser gets the characteristic uuid together with the
                // raw value; here it yields text.
                return _bleAnswerParser.Parse(uuid, await _bleAdapter.Read(characteristic));
            }
            catch (Exception e)
            {
                // Every failure, the service lookup included, is logged and becomes null, unlike
                // ReadCrc, which lets failures through.
                Log.Exception(e);
                return null;
            }
        }
    }
}
