/*
 * Plain classes that the agent's reply bodies are read into. Each one but the last has a static
 * FromJson that passes the text to Serializer.Deserialize for its own type, so the property names
 * have to match the reply's fields.
 */
using System.Collections.Generic;
using CyveZo.XPlatform.CloudCommonData.Models;
using CyveZo.XPlatform.Helpers;

namespace CyveZo.XPlatform.CloudAgentMobile.Models
{
    // The reply bodies of the agent's older service calls.

    public class RemoteServiceRequestResponseModel
    {
        public List<RemoteServiceRequestDataModel> Items { get; set; }
        /// <summary>
        /// FromJson adds no checks of its own, so empty or malformed text is handled however
        /// Serializer.Deserialize handles it.
        /// </summary>
        public static RemoteServiceRequestResponseModel FromJson(string json) => Serializer.Deserialize<RemoteServiceRequestResponseModel>(json);
    }

    public class RSRAvailableResponseModel
    {
        public bool IsServiceAvailable { get; set; }
        public static RSRAvailableResponseModel FromJson(string json) => Serializer.Deserialize<RSRAvailableResponseModel>(json);
    }

    public class RemoteOptimizeResponse
    {
        public bool ShowStatus { get; set; }
        public static RemoteOptimizeResponse FromJson(string json) => Serializer.Deserialize<RemoteOptimizeResponse>(json);
    }

    public class ChallengeValidationResponseModel
    {
        public bool Validated { get; set; }
        public static ChallengeValidationResponseModel FromJson(string json) => Serializer.Deserialize<ChallengeValidationResponseModel>(json);
    }

    /// <summary>
    /// Same shape as RemoteOptimizeResponse, a single ShowStatus flag, but read from a different
    /// reply.
    /// </summary>
    public class CurrentRFTDetailsResponseModel
    {
        public bool ShowStatus { get; set; }
        public static CurrentRFTDetailsResponseModel FromJson(string json) => Serializer.Deserialize<CurrentRFTDetailsResponseModel>(json);
    }

    public class RFTDispenserMessageResponseModel
    {
        public string DispenserMessage { get; set; }
        public static RFTDispenserMessageResponseModel FromJson(string json) => Serializer.Deserialize<RFTDispenserMessageResponseModel>(json);
    }

    public class RFTPackageResponseModel
    {
        public string Package { get; set; }
        public static RFTPackageResponseModel FromJson(string json) => Serializer.Deserialize<RFTPackageResponseModel>(json);
    }

    public class RemoteFineTuningDataResponseModel
    {
        /// <summary>
        /// Nothing here creates the list, so Items stays null unless the deserializer sets it.
        /// </summary>
        public List<RemoteFineTuningDataModel> Items { get; set; }
        public static RemoteFineTuningDataResponseModel FromJson(string json) => Serializer.Deserialize<RemoteFineTuningDataResponseModel>(json);
    }

    /// <summary>
    /// The state of the remote firmware update service as a code; 1 and 6 mean available.
    /// </summary>
    public class RFUServiceStatusResponseModel
    {
        /// <summary>
        /// Unlike the other models it has no FromJson, so reading a reply into it needs a
        /// deserializer called directly.
        /// </summary>
        public int RFUStatus { get; set; }
    }
}
