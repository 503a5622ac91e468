/*
 * Whether the app runs in the foreground (0, the default) or the background.
 */
namespace Foundation.Core.BusinessLayer.Configuration
{
    public enum EnumAppState
    {
        Foreground = 0,
        Background
    }
}
