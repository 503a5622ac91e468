using CyveZo.XPlatform.Common;

namespace CyveZo.XPlatform.CloudCommonData.Models
{
    /// <summary>
    /// One entry of a package exchanged with the cloud: which instrument and phone it concerns and
    /// its payload (Base64 or JSON text).
    /// </summary>
    public abstract class RemotePackageData
    {
        public string HearingInstrumentID { get; set; }
        public string BleAddress { get; set; }
        public string Description { get; set; }
        public uint FittingSessionID { get; set; }
        public string MobileDeviceID { get; set; }
        public EarSide Side { get; set; }
        public string PayLoadContent { get; set; }
    }

    public class RemoteContentPackageData : RemotePackageData
    {
        public RemotePackageDataTypeContent RemoteContentType { get; set; }
    }

    public class RemoteServiceRequestPackageData : RemotePackageData
    {
        public RemotePackageDataTypeRSR RsrType { get; set; }
    }

    public class RemoteFirmwareUpdatePackageData : RemotePackageData
    {
        public RemotePackageDataTypeRFU RfuType { get; set; }
    }
}
