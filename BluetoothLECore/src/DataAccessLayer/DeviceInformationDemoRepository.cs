/*
 * Keeps one DeviceInformation record in memory, filled with fixed demo values at construction, and
 * hands it out or replaces it in place of a database.
 */
using BluetoothLE.Core.BusinessLayer.DataStructures;

namespace BluetoothLE.Core.DataAccessLayer
{
    public class DeviceInformationDemoRepository : IDeviceInformationRepository
    {
        private DeviceInformation _devInfo;

        public DeviceInformationDemoRepository()
        {
            _devInfo = new DeviceInformation()
            {
                Id = 0,
                DeviceName = "Taltalin D10",
                ManufacturerName = "Taltalin",
                ModelNumberRight = "D10",
                ModelNumberLeft = "D10",
                HardwareRevision = "1.0",
                FirmwareRevision = "5.0",
                SoftwareRevision = "1.0",
                SerialNumber = "U2547"
            };
        }
        /// <summary>
        /// The id is ignored, so every call returns the same current record.
        /// </summary>
        public DeviceInformation GetDeviceInformation(int id)
        {
            return _devInfo;
        }

        /// <summary>
        /// Replaces the record whatever defaultItem says and always reports 0.
        /// </summary>
        public int SaveDeviceInformation(DeviceInformation item, bool defaultItem = false)
        {
            _devInfo = item;
            return 0;
        }
    }
}
