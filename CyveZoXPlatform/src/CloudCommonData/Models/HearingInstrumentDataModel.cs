using System.Collections.Generic;
using CyveZo.XPlatform.BleIdentifier;
using CyveZo.XPlatform.Common;
using Newtonsoft.Json;

namespace CyveZo.XPlatform.CloudCommonData.Models
{
    /// <summary>
    /// A hearing instrument as the cloud knows it. HIID and BTAddress are Base64 of the
    /// instrument's bytes.
    /// </summary>
    public class HearingInstrumentDataModel
    {
        public string HIID { get; set; }
        public string BTAddress { get; set; }
        public uint LastFittedID { get; set; }
        public EarSide EarSide { get; set; }
        public int BrandId { get; set; }
        public int CustomerCode { get; set; }
        public string DeviceName { get; set; }
        public string ModelName { get; set; }
        public string SerialNumber { get; set; }
        public string HIProductCode { get; set; }
        public int HIImageRequestIndex { get; set; }
        public DeviceConfiguration PowerLevel { get; set; }
        public string FirmwareVersion { get; set; }
        public bool IsRFUEnabled { get; set; }
        public bool IsRFTEnabled { get; set; }

        /// <summary>
        /// The serial number under the name the request models read it by.
        /// </summary>
        [JsonIgnore]
        public string HISerialNumber => SerialNumber;
    }

    public class HearingInstrumentDataModelCollection
    {
        public List<HearingInstrumentDataModel> HearingInstruments { get; set; }
    }
}
