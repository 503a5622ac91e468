using System;
using CyveZo.XPlatform.Helpers;

namespace CyveZo.XPlatform.CloudCommonData.Models
{
    /// <summary>
    /// A consent document and the patient's answer to it.
    /// </summary>
    public class ConsentModel
    {
        public string ConsentID { get; set; }
        public ConsentStatus Status { get; set; }
        public string ConsentMessage { get; set; }
        public string OptionalConsentMessage { get; set; }
        public string OptionalConsents { get; set; }
        public string ConsentedTo { get; set; }
        public string OptionalConsentStatus { get; set; }

        public static ConsentModel FromJson(string json) => Serializer.Deserialize<ConsentModel>(json);
    }

    /// <summary>
    /// The patient's answer to a consent, as submitted or updated.
    /// </summary>
    public class UpdateConsentModel
    {
        public string consentID { get; set; }
        public string patientName { get; set; }
        public ConsentStatus status { get; set; }
        public HearingInstrumentDataModel hiModRight { get; set; }
        public HearingInstrumentDataModel hiModLeft { get; set; }
        public string deviceID { get; set; }
        public string language { get; set; }
        public string optionalConsentChosen { get; set; }
    }

    public class UpdatePerformanceModel
    {
        public HearingInstrumentDataModel Right { get; set; }
        public HearingInstrumentDataModel Left { get; set; }
    }

    /// <summary>
    /// The optional consents a user chose, for up to five instruments by serial number.
    /// </summary>
    public class ConsentDetail
    {
        public string ConsentID { get; set; }
        public string DeviceID { get; set; }
        public string UserReply { get; set; }
        public DateTime UserModifiedDateTime { get; set; }
        public string SerialNumber1 { get; set; }
        public string SerialNumber2 { get; set; }
        public string SerialNumber3 { get; set; }
        public string SerialNumber4 { get; set; }
        public string SerialNumber5 { get; set; }
    }
}
