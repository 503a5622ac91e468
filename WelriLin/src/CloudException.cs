/*
 * Defines the kinds of cloud failure as one enum nested in CloudException, which has no other
 * members and derives from no base type. Nine base kinds take 0 to 8, upper-case names alias them,
 * and further codes continue from 9.
 */
namespace WelriLin
{
    public class CloudException
    {
        public enum CloudExceptionType
        {
            DeviceNotSupported,
            LicenseRevoked,
            NoUpdateAvailable,
            ConsentWithdrawn,
            NewConsentAvailable,
            ConsentExpired,
            ConsentNotFound,
            ServiceUnavailable,
            GenericException,
            // The names the cloud helper raises and the app handles; where they name one of the
            // kinds above, they take its value.
            BLE_NOT_COMPATIBLE = DeviceNotSupported,
            LICENSE_REVOKED = LicenseRevoked,
            NO_UPDATE_SERVICE = NoUpdateAvailable,
            /// <summary>
            /// Aliases share their target's value, so a switch on this enum cannot list two names
            /// with the same value as separate cases.
            /// </summary>
            CLOUDHELPER_NEWFIRMWARENOTAVAILABLE = NoUpdateAvailable,
            REQUEST_SERVICE_UNAVAILABLE = ServiceUnavailable,
            CLOUDOPERATIONSDOWN = ServiceUnavailable,
            GENERIC_ERROR = GenericException,
            UNKNOWN = GenericException,
            /// <summary>
            /// Set to 9 explicitly, one past GenericException (8), so the codes below run 10 to 17;
            /// adding a base kind above would give two names the value 9.
            /// </summary>
            GN_MANDATORY_FIELD = 9,
            HA_NOT_IMPLEMENTED_HI,
            SERIALNUMBER_DIFFERENT_SIDE,
            CLOUDHELPER_VERSIONEQUALS,
            CLOUDHELPER_LICENSEEXPIRED,
            CLOUDHELPER_RENEWLICENSEATTEMPTERROR,
            CLOUDHELPER_PATIENTDENIEDFIRMWARE,
            CLOUDHELPER_HIPRECONDITIONS,
            CLOUDHELPER_FWUPDATETIMEOUT
        }
    }
}
