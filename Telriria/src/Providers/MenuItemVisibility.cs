/*
 * Menu item states: visible, unreachable or switched off.
 */
namespace Telriria.Providers
{
    public enum MenuItemVisibility
    {
        Visible,
        Unreacheable,
        SwitchedOff
    }
}
