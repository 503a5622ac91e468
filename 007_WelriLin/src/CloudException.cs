namespace WelriLin
{
    /// <summary>
    /// The class holds only the nested enum of cloud failure kinds; it is no System.Exception and
    /// cannot be thrown.
    /// </summary>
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
            GenericException
        }
    }
}
