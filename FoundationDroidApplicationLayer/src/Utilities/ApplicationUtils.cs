/*
 * Supplies Android-specific device and app details to the shared ApplicationUtilsBase: the OS name
 * and release, manufacturer plus model, the installed package's version name (whole or cut to
 * three parts), and a key chosen from the configured application. Both version methods query the
 * package manager through AppData.ApplicationContext, so that context must be set before they are
 * called.
 */
using Android.Content;
using Foundation.Core.BusinessLayer;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Manager;
using Foundation.Core.BusinessLayer.Utilities;

namespace Foundation.Droid.ApplicationLayer.Utilities
{
    public class ApplicationUtils : ApplicationUtilsBase
    {
        /// <summary>
        /// Held here so GetAppCenterKey can read AppName; the same instance is also passed to the
        /// base constructor.
        /// </summary>
        private readonly IFoundationConfigurationManager _configurationManager;

        public ApplicationUtils(IFoundationConfigurationManager configurationManager, ILocalizationManager localizationManager) : base(configurationManager, localizationManager)
        {
            _configurationManager = configurationManager;
        }

        public override string GetOsName()
        {
            return "Android";
        }

        public override string GetOsVersion()
        {
            return Android.OS.Build.VERSION.Release;
        }

        public override string GetDeviceName()
        {
            return Android.OS.Build.Manufacturer + " " + Android.OS.Build.Model;
        }

        public override string GetAppMajorMinorPatchVersion()
        {
            Context application = (Context)AppData.ApplicationContext;
            string version = application.PackageManager.GetPackageInfo(application.PackageName, 0).VersionName;
            string appVersion = version;

            if (string.IsNullOrEmpty(version))
                appVersion = string.Empty;
            else
            {
                if (version.Contains("."))
                {
                    string[] strArray = version.Split('.');
                    if (strArray.Length >= 3)
                    {
                        string MajorVersion = strArray[0];
                        string MinorVersion = strArray[1];
                        string PatchVersion = strArray[2];

                        appVersion = $"{MajorVersion}.{MinorVersion}.{PatchVersion}";
                    }
                }
            }
            return appVersion;
        }

        public override string GetAppVersion()
        {
            // Returns the full version name untouched, extra parts included; only null is
            // normalised to an empty string.
            string appVersion = AppData.ApplicationContext.PackageManager.GetPackageInfo(AppData.ApplicationContext.PackageName, 0).VersionName;
            if (string.IsNullOrEmpty(appVersion))
                appVersion = string.Empty;

            return appVersion;
        }

        public override string GetAppCenterKey()
        {
            // Switches on the configured AppName. Lorbera, LorberaDemo and any value not listed
            // fall through to default and get an empty string.
            switch (_configurationManager.AppName)
            {
                case EnumApplication.Strata:
                    return "APP_CENTER_SECRET_PLACEHOLDER_1";

                case EnumApplication.ObrefenIxvedor:
                    return "APP_CENTER_SECRET_PLACEHOLDER_2";

                case EnumApplication.Obrefen:
                    return "APP_CENTER_SECRET_PLACEHOLDER_3";

                case EnumApplication.ObrefenPrimaryImpressionsTranscode:
                    return "APP_CENTER_SECRET_PLACEHOLDER_4";

                case EnumApplication.ObrefenTranscode:
                    return "APP_CENTER_SECRET_PLACEHOLDER_5";

                case EnumApplication.Taldeto:
                    return "APP_CENTER_SECRET_PLACEHOLDER_6";

                case EnumApplication.LorberaDemo:
                case EnumApplication.Lorbera:
                default:
                    return string.Empty;
            }
        }
    }
}
