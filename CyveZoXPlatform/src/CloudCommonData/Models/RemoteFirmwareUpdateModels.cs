using System.Collections.Generic;

namespace CyveZo.XPlatform.CloudCommonData.Models
{
    /// <summary>
    /// A firmware update the cloud offers for one instrument, its state, and once downloaded the
    /// package itself.
    /// </summary>
    public class RemoteFirmwareUpdateDataModel
    {
        public string RFUID { get; set; }
        public string FirmwareVersion { get; set; }
        public RemotePackageDataTypeRFU RFUType { get; set; }
        public RFUStatus Status { get; set; }
        public HearingInstrumentDataModel HearingInstrument { get; set; }
        public string PackageData { get; set; }
    }

    public class RemoteFirmwareUpdateDataModelCollection
    {
        public List<RemoteFirmwareUpdateDataModel> RFUs { get; set; }
    }

    public class RFUReleaseNotesDataModel
    {
        public string FirmwareVersion { get; set; }
        public string MarketingInfo { get; set; }
    }

    public class RFUReleaseNotesDataModelCollection
    {
        public List<RFUReleaseNotesDataModel> ReleaseNotesList { get; set; }
    }

    /// <summary>
    /// Asks for one update's package, for up to five instruments by serial number.
    /// </summary>
    public class RFUDetail
    {
        public string RFUID { get; set; }
        public string SerialNumber0 { get; set; }
        public string SerialNumber1 { get; set; }
        public string SerialNumber2 { get; set; }
        public string SerialNumber3 { get; set; }
        public string SerialNumber4 { get; set; }
        public int ImageReqestIndex { get; set; }
    }

    /// <summary>
    /// Asks for the release notes of a firmware version, for up to five instruments by product code.
    /// </summary>
    public class ReleaseNotesDetails
    {
        public string LanguageCode { get; set; }
        public string FirmwareVersion { get; set; }
        public string ProductCodeHI1 { get; set; }
        public string ProductCodeHI2 { get; set; }
        public string ProductCodeHI3 { get; set; }
        public string ProductCodeHI4 { get; set; }
        public string ProductCodeHI5 { get; set; }
    }
}
