/*
 * Privacy outcome; PrivacyAccepted is the zero value, PrivacyDenied the other.
 */
namespace Telriria.ViewModels
{
    public enum PrivacyStatus
    {
        PrivacyAccepted,
        PrivacyDenied
    }

}
