using System.Collections.Generic;
using CyveZo.XPlatform.Helpers;

namespace CyveZo.XPlatform.CloudCommonData.Models
{
    /// <summary>
    /// The dispenser (hearing care professional) who looks after an instrument.
    /// </summary>
    public class DispenserModel
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string CountryCode { get; set; }

        public static DispenserModel FromJson(string json) => Serializer.Deserialize<DispenserModel>(json);
    }

    /// <summary>
    /// The pairing key the cloud keeps for one instrument.
    /// </summary>
    public class CochlearPairingInfoModel
    {
        public string HIID { get; set; }
        public string PairingKey { get; set; }
    }

    /// <summary>
    /// A remote fine-tuning of the dispenser and its state.
    /// </summary>
    public class RemoteFineTuningDataModel
    {
        public string RFTID { get; set; }
        public RFTStatus RFTStatus { get; set; }
        public string Description { get; set; }
        public string PackageData { get; set; }
        public List<HearingInstrumentDataModel> HearingInstruments { get; set; }
    }

    public class RemoteFineTuningDataModelCollection
    {
        public List<RemoteFineTuningDataModel> RFTs { get; set; }
    }

    public class RemoteFineTuningRatingsModel
    {
        public int Rating { get; set; }
        public List<HearingInstrumentDataModel> HearingInstruments { get; set; }
    }

    public class SendRFTStatusRequestModel
    {
        public string rftID { get; set; }
        public RFTStatus rftStatus { get; set; }
        public HearingInstrumentDataModel right { get; set; }
        public HearingInstrumentDataModel left { get; set; }
    }

    /// <summary>
    /// A remote service request of the user and the dispenser's automatic reply.
    /// </summary>
    public class RemoteServiceRequestDataModel
    {
        public string RSRID { get; set; }
        public RSRStatus RSRStatus { get; set; }
        public string AutoReplyMsg { get; set; }
    }

    public class RemoteServiceRequestDataModelCollection
    {
        public List<RemoteServiceRequestDataModel> RSRs { get; set; }
    }
}
