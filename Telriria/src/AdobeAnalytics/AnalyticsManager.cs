using System;
using Telriria.Helpers;
using Newtonsoft.Json;
using Com.Adobe.Mobile;
using Telriria.NavigationModel;

namespace Telriria.AdobeAnalytics
{
    /// <summary>
    /// Manages analytics information passed to the platform implementations of analytics
    /// </summary>
    public class AnalyticsManager
    {
        public static TrackStateDelegate TrackStateDelegate { get; set; }

        public static TrackActionDelegate TrackActionDelegate { get; set; }



        /// <summary>
        /// Sets the current page to be tracked in analytics. will build the 
        /// data object pre-filling the vendor object
        /// </summary>
        /// <param name="navigationDescriptor"></param>
        /// <param name="state"></param>
        /// <param name="applyArguments"></param>
        public static void Track(NavigationDescriptor navigationDescriptor, State state, ApplyArguments applyArguments = null)
        {
            // Does nothing when no platform delegate has been set; the context data is built first
            // either way.
            TrackStateDelegate?.Invoke(state, BuildContextData(navigationDescriptor, TrackType.State, applyArguments));
        }

        /// <summary>
        /// Sets the current page to be tracked in analytics. will build the 
        /// data object pre-filling the vendor object
        /// </summary>
        /// <param name="navigationDescriptor"></param>
        /// <param name="action"></param>
        /// <param name="applyArguments"></param>
        public static void Track(NavigationDescriptor navigationDescriptor, Action action, ApplyArguments applyArguments = null)
        {
            TrackActionDelegate?.Invoke(action, BuildContextData(navigationDescriptor, TrackType.Action, applyArguments));
        }

        /// <summary>
        /// applyArguments runs after the defaults are built, so it can override any section, Event
        /// included.
        /// </summary>
        private static ContextData BuildContextData(NavigationDescriptor navigationDescriptor, TrackType trackType, ApplyArguments applyArguments = null)
        {
            ContextData contextData = new ContextData(navigationDescriptor, trackType);
            if (applyArguments != null)
            {
                applyArguments(contextData);
            }
            return contextData;
        }
    }

}
