/*
 * Loads DeviceInformation by integer id and saves it, returning an int; defaultItem is false when
 * left out.
 */
using BluetoothLE.Core.BusinessLayer.DataStructures;

namespace BluetoothLE.Core.DataAccessLayer
{
    public interface IDeviceInformationRepository
    {
        DeviceInformation GetDeviceInformation(int id);
        int SaveDeviceInformation(DeviceInformation item, bool defaultItem =false);
    }
}
