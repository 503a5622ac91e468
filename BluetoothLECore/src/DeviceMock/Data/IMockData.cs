/*
 * Declares the mock device's state: an enable switch, version strings, left and right identity and
 * battery values, and the nested active-program and configuration-file models, with two methods
 * returning those models as bytes.
 */
namespace BluetoothLE.Core.DeviceMock.Data
{
    public interface IMockData
    {
        bool IsMockEnabled { get; set; }

        string HardwareVersion { get; set; }
        string FirmwareVersion { get; set; }
        string SoftwareVersion { get; set; }

        //MAC:
        string MACAdressLeft { get; set; }
        string MACAdressRight { get; set; }

        //Battery:
        byte BatteryLeft { get; set; }
        byte BatteryRight { get; set; }

        //DeviceInformation
        string ManufacturerName { get; set; }

        string DeviceNameLeft { get; set; }
        string DeviceNameRight { get; set; }

        string ModelNumberLeft { get; set; }
        string ModelNumberRight { get; set; }

        string SerialNumberLeft { get; set; }
        string SerialNumberRight { get; set; }

        //ActiveProgram:
        IMockActiveProgramInfoData ActiveProgramInfo { get; set; }

        //Configuration File
        IMockConfigurationFileData ConfigurationFile { get; set; }

        /// <summary>
        /// These are byte-array counterparts of the ActiveProgramInfo and ConfigurationFile
        /// properties.
        /// </summary>
        byte[] GetActiveProgramInfo();
        byte[] GetConfigurationFile();
    }
}
