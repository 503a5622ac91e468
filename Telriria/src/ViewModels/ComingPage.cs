/*
 * Origin page kinds: Default, Settings or Services.
 */
namespace Telriria.ViewModels
{
    public enum ComingPage
    {
        Default,
        Settings,
        Services
    }
}
