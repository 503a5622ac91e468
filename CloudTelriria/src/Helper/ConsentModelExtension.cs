/*
 * Translates the CyveZo cloud consent status into the CloudConsentStatus enum returned to callers
 * of this assembly.
 */
using WelriLin.Model;

namespace CloudTelriria.Helper
{
    public static class ConsentModelExtension
    {
        /// <summary>
        /// Maps the cloud consent status to the Telriria status by member name.
        /// </summary>
        public static CloudConsentStatus ToTelririaCloudConsentStatus(this CyveZo.XPlatform.CloudCommonData.ConsentStatus consentStatus)
        {
            // Each named status returns at once from its case, so no value can fall through into
            // another case.
            switch (consentStatus)
            {
                case CyveZo.XPlatform.CloudCommonData.ConsentStatus.NotAccepted:
                    return CloudConsentStatus.NotAccepted;
                case CyveZo.XPlatform.CloudCommonData.ConsentStatus.WaitingForDocumentResponse:
                    return CloudConsentStatus.WaitingForDocumentResponse;
                case CyveZo.XPlatform.CloudCommonData.ConsentStatus.InconsistentState:
                    return CloudConsentStatus.InconsistentState;
                case CyveZo.XPlatform.CloudCommonData.ConsentStatus.ClinicIsRequested:
                    return CloudConsentStatus.ClinicIsRequested;
                case CyveZo.XPlatform.CloudCommonData.ConsentStatus.Accepted:
                    return CloudConsentStatus.Accepted;
                // Any value outside the five named cases, including an undefined cast integer, is
                // reported as UnknownCloudError instead of throwing.
                default:
                    return CloudConsentStatus.UnknownCloudError;
            }
        }
    }
}
