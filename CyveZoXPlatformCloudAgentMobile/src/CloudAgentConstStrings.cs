/*
 * Relative routes for the cloud agent's service calls, all constants. Many alias RestEndPoints
 * constants, so those routes are changed there. The rest are written out here: some carry
 * {0}-style placeholders, and one is a prefix to append to.
 */
namespace CyveZo.XPlatform.CloudAgentMobile
{
    /// <summary>
    /// The service routes of the agent's older calls, relative to the base URL like RestEndPoints;
    /// where a route is one of RestEndPoints it is named from there.
    /// </summary>
    internal static class CloudAgentConstStrings
    {
        /// <summary>
        /// The RestEndPoints members used here must themselves be constants, since a const can only
        /// be built from constant values.
        /// </summary>
        internal const string LoginAuthService = RestEndPoints.DeviceToken;
        internal const string RegisterMobileDeviceAuthService = RestEndPoints.DeviceRegister;
        internal const string RegisterMobileDeviceWithHIAuthService = RestEndPoints.DeviceRegisterWithHI;
        internal const string UpdateMobileDevicePNSHandleAuthService = "api/device/pnshandle";
        internal const string UpdateMobileDeviceAuthService = "api/device/update";
        internal const string UpdateMobileDeviceLanguageAuthService = "api/device/language";
        internal const string GetHearingInstrumentsChallengeAuthService = RestEndPoints.HiChallenge;
        internal const string ValidateHearingInstrumentsChallengeResponseAuthService = RestEndPoints.ValidateHiChallenge;

        internal const string SubmitRemoteServiceRequestAuthService = RestEndPoints.RemoteServiceRequest;
        internal const string GetRemoteServiceRequestsAuthService = RestEndPoints.RemoteServiceRequestWithHis;
        /// <summary>
        /// {0} the request id, {1} the HI id, {2} the BLE address.
        /// </summary>
        internal const string GetRemoteServiceRequestCurrentStatusAuthService = "api/rsr/{0}/{1}/{2}";
        internal const string GetIsRSRAvailableAuthService = "api/rsr/available";
        internal const string CanPerformRemoteOptimizationServiceAuthService = RestEndPoints.RemoteOptimizationService;

        internal const string SubmitAdlDataAuthService = RestEndPoints.ADL;
        internal const string SubmitDhrDataAuthService = RestEndPoints.DeviceHistoryRecord;
        internal const string SubmitMyUsageAuthService = RestEndPoints.MyUsage;
        internal const string GetMyUsageAuthService = RestEndPoints.MyUsageBasedOnHis;
        internal const string GetMyUsageDetailsAuthService = "api/myusage/details";

        internal const string SendRFTStatusAuthService = "api/rft/status";
        internal const string GetCurrentRFTDetailsAuthService = "api/rft/current";
        /// <summary>
        /// {0} the RFT id.
        /// </summary>
        internal const string GetRFTDispenserMessageService = "api/rft/{0}/message";
        /// <summary>
        /// Followed by the RFT id and the side.
        /// </summary>
        internal const string GetRFTPackageService = "api/rft/package/";
        internal const string GetRemoteFineTuningDataService = RestEndPoints.RFTBasedOnHis;
        internal const string GetDispenserContactDetailsService = RestEndPoints.Dispenser;

        internal const string GetLatestConsentService = RestEndPoints.Consent;
        internal const string GetPatientConsentedInfoService = "api/patient/consent";
        internal const string GetPatientConsentStatusService = "api/patient/consentstatus";
        internal const string SubmitPationConsentService = RestEndPoints.Patient;
        internal const string UpdatePatientConsentService = "api/patient/update";

        internal const string GetRFUServiceStatusService = "api/RFU/servicestatus";
    }
}
