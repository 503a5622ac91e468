/*
 * Onboarding pages, from NoPage and Splash through Done and SkipAlert.
 */
namespace Telriria.ViewModels
{
    public enum Onboarding_PageType
    {
        NoPage,
        Splash,
        Types,
        PersonalDetail,
        Fitting,
        LocationServices,
        Done,
        SkipAlert
    }
}
