/*
 * Forwards device-information reads and saves to a BleDataBase and passes the defaultItem flag
 * through, so the database decides whether an existing row may be overwritten.
 */
using BluetoothLE.Core.BusinessLayer.DataStructures;
using BluetoothLE.Core.DataLayer;

namespace BluetoothLE.Core.DataAccessLayer
{
    public class DeviceInformationRepository : IDeviceInformationRepository
    {
        private readonly BleDataBase _database;

        public DeviceInformationRepository(BleDataBase database)
        {
            _database = database;
        }

        public DeviceInformation GetDeviceInformation(int id)
        {
            return _database.GetDeviceInformation(id);
        }

        public int SaveDeviceInformation(DeviceInformation item, bool defaultItem = false)
        {
            // Both branches call the same method; the first one relies on its default of false for
            // the flag.
            return !defaultItem ? _database.SaveDeviceInformation(item) : _database.SaveDeviceInformation(item, true);  // If it is the default info, avoid the update
        }
    }
}
