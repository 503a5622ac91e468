using Autofac;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using Taltalin.Core.Bootstrapper;
using Taltalin.Core.Configuration;
using Taltalin.Core.Data;
using Taltalin.Core.Sound;
using AppData = Foundation.Core.BusinessLayer.Configuration.AppData;
using Taltalin.Core.Connection;
using Taltalin.Core.Devices;
using Taltalin.Core.Program;

namespace Taltalin.Core.Common
{
    /// <summary>
    /// Provides version.
    /// </summary>
    public class VersionInfo
    {
        /// <summary>
        /// Gets or sets the value as System.Version.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public System.Version Value { get; set; }

        /// <summary>
        /// Implicit cast returning VersionInfo instance holding System.Version.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static implicit operator VersionInfo(System.Version value)
        {
            // Wraps the given version without copying it; a null version yields an instance whose
            // Value is null.
            return new VersionInfo { Value = value };
        }

        /// <summary>
        /// Implicit cast returning version of the actual VersionInfo instance if used as System.Version.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static implicit operator System.Version(VersionInfo value)
        {
            // Returns the wrapped version as it is; a null VersionInfo throws here instead of
            // converting to null.
            return value.Value;
        }

        /// <summary>
        /// Returns a string that represents the current version.
        /// </summary>
        /// <returns>
        /// A string that represents the current version.
        /// </returns>
        public override string ToString()
        {
            // Value is never checked for null, so calling this on an empty instance throws.
            return Value.ToString();
        }
    }

    /// <summary>
    /// Entry point for SDK.
    /// </summary>
    public static class Taltalin
    {
        /// <summary>
        /// Gets the program manager. It is used for reading program list stored on device, changing the current program, changing program
        /// program override and changing the setting in program.
        /// </summary>
        /// <returns>ITelririaProgramManager.</returns>
        public static ITelririaProgramManager GetProgramManager()
        {
            // Every Get method here resolves from the shared container, so the bootstrapper's
            // Initialize must have run first; before that the container is null and the call
            // throws.
            return TelririaAutofacContainer.Resolve<ITelririaProgramManager>();
        }

        /// <summary>
        /// Gets the hearing system information manager. It is used for reading HearingAidInformation from device, wearing
        /// mode, sound status, time and resetting EEPROM.
        /// </summary>
        /// <returns>ITelririaHearingSystemInformationManager.</returns>
        public static ITelririaHearingSystemInformationManager GetHearingSystemInformationManager()
        {
            // Registered as a single instance, so repeated calls return the same manager until
            // TearDown.
            return TelririaAutofacContainer.Resolve<ITelririaHearingSystemInformationManager>();
        }

        /// <summary>
        /// Gets the sound manager.
        /// </summary>
        /// <returns>ITelririaSoundManager.</returns>
        public static ITelririaSoundManager GetSoundManager()
        {
            return TelririaAutofacContainer.Resolve<ITelririaSoundManager>();
        }

        /// <summary>
        /// Gets the connection facade.
        /// </summary>
        /// <returns>ITelririaConnectionFacade.</returns>
        public static ITelririaConnectionFacade GetConnectionFacade()
        {
            // The facade is a single instance, so handlers registered on it stay attached across
            // calls.
            return TelririaAutofacContainer.Resolve<ITelririaConnectionFacade>();
        }

        /// <summary>
        /// Gets the hearing system repository.
        /// </summary>
        /// <returns>ITelririaHearingSystemRepository.</returns>
        public static ITelririaHearingSystemRepository GetHearingSystemRepository()
        {
            return TelririaAutofacContainer.Resolve<ITelririaHearingSystemRepository>();
        }

        /// <summary>
        /// Gets the SDK version.
        /// </summary>
        /// <returns>SDKVersion.</returns>
        public static SDKVersion GetSdkVersion()
        {
            // A new SDKVersion is built on each call rather than taken from the container.
            return new SDKVersion();
        }

        /// <summary>
        /// Set brand for sdk. It is necessary for sdk to work.
        /// </summary>
        /// <param name="brand">The Brand to be determined for the application brand which could be either Telriria or SyleVo..</param>
        /// <example >To set telriria brand <code>Taltalin.Core.Common.Taltalin.SetBrand(Taltalin.Core.Devices.Brand.Telriria).</code></example>
        public static void SetBrand(Brand brand)
        {
            // The configuration manager is looked up before the brand is set so the new brand can
            // be written through to it afterwards; this is skipped when no container has been
            // built yet.
            var configurationManager = AutofacContainer.IoCContainer?.IsRegistered<IFoundationConfigurationManager>() != null
                ? AutofacContainer.IoCContainer.Resolve<IFoundationConfigurationManager>()
                : null;

            // Only the two known brands are mapped; the SDK brand enum and the foundation brand
            // enum are separate types.
            switch (brand)
            {
                case Brand.Telriria:
                    AppData.ApplicationBrand = EnumBrand.Telriria;
                    break;
                case Brand.SyleVo:
                    AppData.ApplicationBrand = EnumBrand.SyleVo;
                    break;
                // Any other value, such as None, leaves the current brand and the configuration
                // untouched.
                default:
                    return;
            }

            // The configuration keeps its own copy of the brand, so it is updated as well as
            // AppData to keep the two in step.
            if (configurationManager != null)
                configurationManager.AppBrand = AppData.ApplicationBrand;
        }

        /// <summary>
        /// Gets the brand for sdk.
        /// Use this method after successfully initializing the sdk.
        /// </summary>
        /// <example >To get current brand of the sdk!<code>Taltalin.Core.Common.Taltalin.GetBrand().</code></example>
        public static Core.Devices.Brand GetBrand()
        {
            // AppData starts as SyleVo during bootstrapping, so this returns SyleVo until
            // SetBrand changes it.
            var brand = Core.Devices.Brand.None;
            switch (AppData.ApplicationBrand)
            {
                case EnumBrand.SyleVo:
                    brand =  Core.Devices.Brand.SyleVo;
                    break;
                case EnumBrand.Telriria:
                    brand =  Core.Devices.Brand.Telriria;
                    break;
                // Foundation brands with no SDK counterpart are reported as None.
                default:
                    brand = Core.Devices.Brand.None;
                    break;
            }
            return brand;
        }
    }
}
