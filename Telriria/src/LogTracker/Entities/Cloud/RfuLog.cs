using Telriria.Helpers;
using Telriria.Providers;

namespace Telriria.LogTracker.Entities.Cloud
{
    /// <summary>
    /// Static class for Rfu Cloud Log events
    /// </summary>
    public static class RfuLog
    {
        /// <summary>
        /// Logs specified rfu check result.
        /// </summary>
        /// <param name="checkResult">Check result.</param>
        /// <param name="side">Side.</param>
        public static void LogRfuCheck(EnableType checkResult, SideType side)
        {
            // When RfuCheckLog is hidden, the check result is not logged.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.RfuCheckLog))
            {
                AppConfigurationProvider.Instance.Log("Rfu.Log() LogRfuCheck Disabled");
                return;
            }
            // The check result is logged per side, so a binaural update check produces one entry
            // for each device.
            var c = CloudLogItem.CreateItem(LogItemType.rfu_event_check);
            c.RfuCheckResult = checkResult;
            c.Log(side);
        }

        /// <summary>
        /// Logs specified rfu download result.
        /// </summary>
        /// <param name="checkResult">Check result.</param>
        /// <param name="side">Side.</param>
        public static void LogRfuDownload(EnableType checkResult, SideType side)
        {
            // The download has its own configuration key, separate from the check and installation
            // keys.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.RfuDownloadLog))
            {
                AppConfigurationProvider.Instance.Log("Rfu.Log() LogRfuDownload Disabled");
                return;
            }
            var c = CloudLogItem.CreateItem(LogItemType.rfu_event_download);
            c.RfuCheckResult = checkResult;
            c.Log(side);
        }

        /// <summary>
        /// Logs the rfu installation completed.
        /// </summary>
        /// <param name="side">Side.</param>
        /// <param name="currentFwVersion">Current fw version.</param>
        /// <param name="prevFwVersion">Previous fw version.</param>
        public static void LogRfuInstallationCompleted(SideType side, string currentFwVersion, string prevFwVersion)
        {
            // RfuInstallationLog controls both the completed and the failed installation entries.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.RfuInstallationLog))
            {
                AppConfigurationProvider.Instance.Log("Rfu.Log() LogRfuInstallation Disabled");
                return;
            }
            // A successful installation records both firmware versions, so the entry shows the
            // version before and after.
            var c = CloudLogItem.CreateItem(LogItemType.rfu_event_installation);
            c.CurrentFwVersion = currentFwVersion;
            c.PrevFwVersion = prevFwVersion;
            c.Log(side);
        }

        /// <summary>
        /// Logs the rfu installation failed.
        /// </summary>
        /// <param name="side">Side.</param>
        /// <param name="rfuError">Rfu error.</param>
        public static void LogRfuInstallationFailed(SideType side, string rfuError)
        {
            // This uses the same key as LogRfuInstallationCompleted, so turning it off hides both
            // outcomes.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.RfuInstallationLog))
            {
                AppConfigurationProvider.Instance.Log("Rfu.Log() LogRfuInstallation Disabled");
                return;
            }
            // A failure uses the same item type as a success. It is told apart by having Rfu_error
            // set and no firmware versions.
            var c = CloudLogItem.CreateItem(LogItemType.rfu_event_installation);
            c.Rfu_error = rfuError;
            c.Log(side);
        }
    }
}
