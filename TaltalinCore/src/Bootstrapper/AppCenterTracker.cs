using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.Logger;

namespace Taltalin.Core.Bootstrapper
{
    /// <summary>
    /// Tracker for AppCenter, is used for tracking events, as well as, crashes.
    /// </summary>
    internal class AppCenterTracker : IAppCenterTracker
    {
        /// <summary>
        /// Start and initializing the AppCenter.
        /// </summary>
        /// <param name="key">Unique key for doing tracks.</param>
        public void StartAppCenter(string key)
        {
            // Nothing
        }

        /// <summary>
        /// Enable the analytics for tracking the events.
        /// </summary>
        public void EnableAnalytics()
        {
            // Nothing
        }

        /// <summary>
        /// Disable the analytics for tracking the events.
        /// </summary>
        public void DisableAnalytics()
        {
            // Nothing
        }

        /// <summary>
        /// Check if AppCenter is enabled or not.
        /// </summary>
        /// <returns></returns>
        public Task<bool> IsAnalyticsEnabled()
        {
            // Analytics is always reported as disabled.
            return Task.FromResult(false);
        }

        /// <summary>
        /// Track the events.
        /// </summary>
        /// <param name="eventName">Name of the event to be tracked.</param>
        /// <param name="eventProperties">Event properties.</param>
        public bool TrackEvents(string eventName, IDictionary<string, string> eventProperties = null)
        {
            // Always reports that nothing was tracked.
            return false;
        }

        /// <summary>
        /// Track the exceptions occured in code.
        /// </summary>
        /// <param name="exception">Actual exceptin.</param>
        public bool TrackEvents(System.Exception exception)
        {
            // Exceptions are never tracked.
            return false;
        }

        /// <summary>
        /// Enable the crashes for tracking the crash logs.
        /// </summary>
        public void EnableCrashLogs()
        {
            // Nothing
        }

        /// <summary>
        /// Disable the crashes for tracking the crash logs.
        /// </summary>
        public void DisableCrashLogs()
        {
            // Nothing
        }

        /// <summary>
        /// Check if crashe tracking is enabled or not.
        /// </summary>
        /// <returns></returns>
        public Task<bool> IsCrashLogsEnabled()
        {
            // Crash tracking is always reported as disabled.
            return Task.FromResult(false);
        }
    }
}
