namespace BluetoothLE.Core.DeviceMock.Data
{
    /// <summary>
    /// The state of the simulated left and right hearing instruments; the mock data manager loads
    /// and saves it. The active program info and configuration file are served in the layout of
    /// the mock firmware version: as in the app, major version 5 uses the firmware 5 layout, any
    /// other (the D10 mock's "0.9" too) firmware 6.
    /// </summary>
    public class MockData : IMockData
    {
        public bool IsMockEnabled { get; set; }

        public string HardwareVersion { get; set; } = "1.0";
        public string FirmwareVersion { get; set; } = "5.0";
        public string SoftwareVersion { get; set; } = "1.0";

        public string MACAdressLeft { get; set; } = "44:00:10:08:F1:15";
        public string MACAdressRight { get; set; } = "44:00:10:08:F1:16";

        public byte BatteryLeft { get; set; } = 80;
        public byte BatteryRight { get; set; } = 80;

        public string ManufacturerName { get; set; } = "Taltalin";

        public string DeviceNameLeft { get; set; } = "HI Left";
        public string DeviceNameRight { get; set; } = "HI Right";

        public string ModelNumberLeft { get; set; } = "D10";
        public string ModelNumberRight { get; set; } = "D10";

        public string SerialNumberLeft { get; set; } = "1000001";
        public string SerialNumberRight { get; set; } = "1000002";

        public IMockActiveProgramInfoData ActiveProgramInfo { get; set; } = new MockActiveProgramInfoData();

        public IMockConfigurationFileData ConfigurationFile { get; set; } = new MockConfigurationFileData();

        private bool IsFirmware6 => FirmwareVersion?.Split('.')[0].Trim() != "5";

        public byte[] GetActiveProgramInfo()
        {
            return IsFirmware6 ? ActiveProgramInfo.ToByteArrayFW6() : ActiveProgramInfo.ToByteArrayFW5();
        }

        public byte[] GetConfigurationFile()
        {
            return IsFirmware6 ? ConfigurationFile.ToByteArrayFW6() : ConfigurationFile.ToByteArrayFW5();
        }
    }
}
