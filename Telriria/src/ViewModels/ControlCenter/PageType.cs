/*
 * Names two page choices as enum values, with Home numbered zero.
 */
namespace Telriria.ViewModels.ControlCenter
{
    public enum PageType
    {
        Home,
        ControlCenter
    }
}
