/*
 * Adapter page kinds: onboarding or tips.
 */
namespace Telriria.Droid.Adapters
{
    public enum Page
    {
        Onboarding,
        Tips
    }
}
