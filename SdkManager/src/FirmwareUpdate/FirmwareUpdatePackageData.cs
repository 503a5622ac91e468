/*
 * Pairs a firmware version with an untyped package payload. The constructor is internal and the
 * setters private, so both values are fixed once it is constructed.
 */
namespace SdkManager.FirmwareUpdate
{
public class FirmwareUpdatePackageData
{
    internal FirmwareUpdatePackageData(string firmwareVersion, object packageData)
    {
        FirmwareVersion = firmwareVersion;
        PackageData = packageData;
    }

    public string FirmwareVersion { get; private set; }

    public object PackageData { get; private set; }
}
}
