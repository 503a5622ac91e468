/*
 * Read-write holder for device identity text matching the DeviceInformationService
 * characteristics. Only the model number is kept per side, as right and left.
 */
namespace BluetoothLE.Core.BusinessLayer.DBManager
{
    public interface IDeviceInformationManager
    {
        string DeviceName { get; set; }
        string ManufacturerName { get; set; }
        string ModelNumberRight { get; set; }
        string ModelNumberLeft { get; set; }
        string HardwareRevision { get; set; }
        string FirmwareRevision { get; set; }
        string SoftwareRevision { get; set; }
        string SerialNumber { get; set; }
    }
}
