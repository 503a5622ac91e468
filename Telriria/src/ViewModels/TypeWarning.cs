/*
 * Defines six warning kinds; NoWarning is zero and therefore the default value.
 */
namespace Telriria.ViewModels
{
    public enum TypeWarning
    {
        NoWarning,
        ForceUpdate, 
        CourtesyPage,
        Disabled,
        ControlCenterForbidden,
        Termsview,
    }
}
