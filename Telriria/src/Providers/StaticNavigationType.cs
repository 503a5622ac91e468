/*
 * Selects the settings or the services static navigation.
 */
namespace Telriria.Providers
{

    public enum StaticNavigationType
    {
        SettingsNavigation,
        ServicesNavigation
        
    }


}
