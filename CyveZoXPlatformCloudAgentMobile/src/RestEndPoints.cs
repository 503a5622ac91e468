/*
 * Holds the relative REST paths the agent hands to HttpHelperMethods, plus base address constants.
 * Each path is written without a leading slash. Several features have a plain path and an "api/hi"
 * variant for requests tied to hearing instruments.
 */
namespace CyveZo.XPlatform.CloudAgentMobile
{
    /// <summary>
    /// Describes the rest end point for the Agent.
    /// </summary>
    class RestEndPoints
    {
        internal const string RemoteServiceRequest = "api/rsr";

        /// <summary>
        /// This is the hearing-instrument variant of RemoteServiceRequest. The same pattern holds
        /// for MyUsageBasedOnHis, RFTBasedOnHis and RFUStatus.
        /// </summary>
        internal const string RemoteServiceRequestWithHis = "api/hi/rsr";

        internal const string ADL = "api/adl";

        internal const string DeviceRegister = "api/device/register";

        internal const string DeviceRegisterWithHI = "api/device/hi";

        internal const string DeviceToken = "api/device/token";

        internal const string DeviceHistoryRecord = "api/dhr";

        internal const string MyUsage = "api/myusage";

        internal const string MyUsageBasedOnHis = "api/hi/myusage";

        internal const string RemoteOptimizationService = "api/ros";

        /// <summary>
        /// RFUFeatureService, RFUReleaseNotes and RFUPackage share the "api/rfu" prefix, so a
        /// change to that prefix must be applied to all three.
        /// </summary>
        internal const string RFUFeatureService = "api/rfu/feature";

        internal const string HiChallenge = "api/device/challenge";

        internal const string ValidateHiChallenge = "api/device/challenge/validate";
        internal const string RFT = "api/rft";

        internal const string RFTBasedOnHis = "api/hi/rft";

        #region Audiologist related endpoints
        internal const string Dispenser = "api/dispenser";

        internal const string Consent = "api/consent";
        #endregion

        #region Services related endpoints

        internal const string Patient = "api/patient";

        internal const string RFUReleaseNotes = "api/rfu";

        // Services specific endpoints

        internal const string RFUPackage = "api/rfu/package";

        internal const string RFUStatus = "api/hi/rfu";

        internal const string SysDate = "api/dtsvc";

        /// <summary>
        /// Used by SendCochlearPairingInformationAsync for its PUT.
        /// </summary>
        internal const string CohlearPairing = "api/hi/cochlearpairing";
        /// <summary>
        /// Both GetRFTRatingsAsync and UpdateRftRatingAsync use this path, so changing it affects
        /// both reading and writing ratings.
        /// </summary>
        internal const string RFTRatings = "api/rft/ratings";
        #endregion

        /// <summary>
        /// GetTelekeyStatusAsync reads this path with HIID, BTAddress and LastFittedID as query
        /// parameters.
        /// </summary>
        internal const string Telekey = "api/telekey";

        /// <summary>
        /// The dispenser's automatic reply to a remote fitting request.
        /// </summary>
        internal const string REMOTE_FITTING_MSG = "api/rft/autoreply";

        /// <summary>
        /// Defined as an alias of MyUsage, so the two constants always hold the same value.
        /// </summary>
        internal const string MY_USAGE = MyUsage;

        #region  Authentication parameters
        /// <summary>
        /// These are absolute base addresses, each ending in a slash, unlike the relative paths
        /// above.
        /// </summary>
        internal const string BaseURLStaging = "https://staging-api.example/";
        internal const string BaseURLDev = "https://test-api.example/";
        internal const string BaseURLOsmiumDev = "https://osmium-api.example/";
        #endregion
    }
}
