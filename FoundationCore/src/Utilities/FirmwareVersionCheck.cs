namespace Foundation.Core.BusinessLayer.Utilities
{
    /// <summary>
    /// Which version a caller wants from a firmware revision.
    /// </summary>
    public enum FirmwareVersionType
    {
        Major = 0,
        Hi,
        Triton,
        SoftwareVersion
    }

    public interface IFirmwareVersionCheck
    {
        string GetFirmwareVersion(FirmwareVersionType firmwareVersionType, string firmwareRevision);
    }

    /// <summary>
    /// Reads versions from the firmware revision a hearing instrument reports ("major.minor",
    /// e.g. "6.2"). The instrument, its Triton platform and its software share one generation,
    /// the major number, so every version type is that number ("5" for the D10 firmware 5
    /// layout). An empty or malformed revision gives an empty string.
    /// </summary>
    public class FirmwareVersionCheck : IFirmwareVersionCheck
    {
        public string GetFirmwareVersion(FirmwareVersionType firmwareVersionType, string firmwareRevision)
        {
            var major = firmwareRevision?.Trim().Split('.')[0] ?? string.Empty;
            return int.TryParse(major, out var number) && number >= 0 ? number.ToString() : string.Empty;
        }
    }
}
