/*
 * Keeps one DeviceInformation record in memory and exposes its eight string fields as properties.
 * The record is chosen once, in the constructor. In Demo mode it comes from the demo repository.
 * Otherwise defaults are saved with a true flag, and when that save returns 0, record 0 is read
 * back. Each property setter changes the in-memory record and then saves the whole record with a
 * false flag.
 */
using BluetoothLE.Core.BusinessLayer.DataStructures;

using BluetoothLE.Core.DataAccessLayer;

using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;

namespace BluetoothLE.Core.BusinessLayer.DBManager
{
    public class DeviceInformationManager : IDeviceInformationManager
    {

        readonly IFoundationConfigurationManager _configurationManager;
        private readonly DeviceInformationDemoRepository _devInforDemoRepository;
        /// <summary>
        /// Shared by every property. It is set by LoadDeviceInformation, and also directly by
        /// DefaultDeviceInformation, so outside Demo mode it holds the defaults whenever the save
        /// result is not 0.
        /// </summary>
        DeviceInformation _devInfo;
        readonly IDeviceInformationRepository _devInfoRepository;
        public DeviceInformationManager(IFoundationConfigurationManager configManager, IDeviceInformationRepository deviInfoRepository,DeviceInformationDemoRepository devInfoDemoRepository)
        {
            _devInfoRepository = deviInfoRepository;
            _configurationManager = configManager;
            _devInforDemoRepository = devInfoDemoRepository;
            // Runs last because loading reads the configuration manager and both repositories
            // assigned just above; calling it earlier would find them null.
            LoadDeviceInformation();
        }

        public string DeviceName
        {
            get => _devInfo.DeviceName; set
            {
                _devInfo.DeviceName = value;
                // Each setter in this class follows this pattern: update the cached record, then
                // persist the whole record, not only the changed field, with the flag false.
                _devInfoRepository.SaveDeviceInformation(_devInfo, false);
            }
        }

        public string ManufacturerName
        {
            get => _devInfo.ManufacturerName; set
            {
                _devInfo.ManufacturerName = value;
                _devInfoRepository.SaveDeviceInformation(_devInfo, false);
            }
        }

        public string ModelNumberRight

        {
            get => _devInfo.ModelNumberRight; set
            {
                _devInfo.ModelNumberRight = value;
                _devInfoRepository.SaveDeviceInformation(_devInfo, false);
            }
        }

        public string ModelNumberLeft
        {
            get => _devInfo.ModelNumberLeft; set
            {
                _devInfo.ModelNumberLeft = value;
                _devInfoRepository.SaveDeviceInformation(_devInfo, false);
            }
        }

        public string HardwareRevision
        {
            get => _devInfo.HardwareRevision; set
            {
                _devInfo.HardwareRevision = value;
                _devInfoRepository.SaveDeviceInformation(_devInfo, false);
            }
        }

        public string FirmwareRevision
        {
            get => _devInfo.FirmwareRevision; set
            {
                _devInfo.FirmwareRevision = value;
                _devInfoRepository.SaveDeviceInformation(_devInfo, false);
            }
        }

        public string SoftwareRevision
        {
            get => _devInfo.SoftwareRevision; set
            {
                _devInfo.SoftwareRevision = value;
                _devInfoRepository.SaveDeviceInformation(_devInfo, false);
            }
        }

        public string SerialNumber

        {
            get => _devInfo.SerialNumber; set
            {
                _devInfo.SerialNumber = value;
                _devInfoRepository.SaveDeviceInformation(_devInfo, false);
            }
        }

        private void LoadDeviceInformation()
        {
            if (_configurationManager.AppMode == EnumAppMode.Demo)
            {
                // Demo mode reads record 0 from the demo repository and returns before the regular
                // repository is used.
                _devInfo = _devInforDemoRepository.GetDeviceInformation(0);
                return;
            }
            // DefaultDeviceInformation runs first and already assigns _devInfo; only a result of 0
            // replaces it with record 0 as read from the repository.
            if (_devInfoRepository.SaveDeviceInformation(DefaultDeviceInformation(), true) == 0)
            {
                _devInfo = _devInfoRepository.GetDeviceInformation(0);
            }
        }
        private DeviceInformation DefaultDeviceInformation()
        {

            // Id 0 matches the record id that LoadDeviceInformation reads back after saving.
            _devInfo = new DeviceInformation
            {
                Id = 0,
                DeviceName = "Taltalin D10",
                ManufacturerName = "Taltalin",
                ModelNumberRight = "D10",
                ModelNumberLeft = "D10",
                HardwareRevision = "1.0",
                FirmwareRevision = "5.0",
                SoftwareRevision = "1.0",
                SerialNumber = "U2654",
            };

            return _devInfo;
        }

    }
}
