namespace SdkManager
{
    public enum NightMode
    {
        Off,
        LowNoise,
        Melody
    }

    /// <summary>
    /// Device control of the hearing aids that offer a night mode, reached through the paired
    /// device's Manufacturer.DeviceControl.
    /// </summary>
    public interface IElrotoDeviceControl
    {
        NightMode NightMode { get; set; }
    }
}
