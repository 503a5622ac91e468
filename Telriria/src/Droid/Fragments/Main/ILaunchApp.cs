/*
 * Single-method contract for launching an app through LaunchApp.
 */
namespace Telriria.Droid.Fragments.Main
{
    public interface ILaunchApp
    {
        void LaunchApp();
    }
}
