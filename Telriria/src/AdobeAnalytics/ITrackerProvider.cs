/*
 * Contract supplying a state tracker and the current navigation descriptor.
 */
using Telriria.NavigationModel;

namespace Telriria.AdobeAnalytics
{
    public interface ITrackerProvider
    {
        IStateTracker GetStateTracker();

        NavigationDescriptor CurrentNavigationState();
    }
}
