/*
 * Lists four states; Default is zero, so it is this enum's default value.
 */
namespace Telriria.ViewModels
{
    public enum StoreLocatorHomeState
    {
        Default,
        NoGeo,
        ListResults,
        MapResults
    }
}
