/*
 * Each platform subclass implements the getters. The configuration and localization managers are
 * handed in once and kept for those subclasses; the base itself never uses them.
 */
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Manager;

namespace Foundation.Core.BusinessLayer.Utilities
{
    /// <summary>
    /// What the platform tells about the device and the installed application.
    /// </summary>
    public abstract class ApplicationUtilsBase
    {
        protected readonly IFoundationConfigurationManager ConfigurationManager;
        protected readonly ILocalizationManager LocalizationManager;

        protected ApplicationUtilsBase(IFoundationConfigurationManager configurationManager, ILocalizationManager localizationManager)
        {
            ConfigurationManager = configurationManager;
            LocalizationManager = localizationManager;
        }

        public abstract string GetOsName();

        public abstract string GetOsVersion();

        public abstract string GetDeviceName();

        public abstract string GetAppMajorMinorPatchVersion();

        public abstract string GetAppVersion();

        /// <summary>
        /// The key string comes only from the subclass; the base has no default.
        /// </summary>
        public abstract string GetAppCenterKey();
    }
}
