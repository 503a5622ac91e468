/*
 * Turns app configuration into feature switches. The IProgram extensions return true only when the
 * program itself offers a feature and AppConfigurationProvider does not report the matching key
 * hidden. The parameterless helpers read the configuration alone. Every method queries
 * AppConfigurationProvider.Instance on each call, so results follow the configuration loaded at
 * that time.
 */
namespace Telriria.Providers
{
    using SdkManager;


    public static class AppConfigurationExtensions
    {
        public static bool HasSpeechFocusWithConfiguration(this IProgram program)
        {
            return program.HasSpeechFocus && !AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.HearingDirectionControl);
        }

        public static bool HasTipsVisible()
        {
            return !AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.Tips);
        }

        /// <summary>
        /// The Disabled helpers return the hidden flag directly, so hiding a service key disables
        /// that service.
        /// </summary>
        public static bool HasMyAppointmentsDisabled()
        {
            return AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.ServicesMyAppointments);
        }

        public static bool HasCompanionDisabled()
        {
            return AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.ServicesCompanion);
        }

        public static bool HasStoreLocatorDisabled()
        {
            return AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.ServicesStoreLocator);
        }

        public static bool HasBookAppointmentDisabled()
        {
            return AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.ServicesBookAppointment);
        }

        /// <summary>
        /// Unlike the Disabled helpers, this returns true when the key is not hidden, so forcing
        /// call-back is on unless the key is configured hidden.
        /// </summary>
        public static bool BookAnAppForceCallMeBack()
        {
            return !AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.BookAnAppForceCallMeBack);
        }

        /// <summary>
        /// Both conditions must hold: a program without balance support returns false even when the
        /// Balance key is shown, and &amp;&amp; then skips the configuration lookup.
        /// </summary>
        public static bool HasBalanceConfiguration(this IProgram program)
        {
            return program.HasBalance && !AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.Balance);
        }

        public static bool HasSpatialConfiguration(this IProgram program)
        {
            return program.HasSpatialConfigurator && !AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.Spatial);
        }

        public static bool HasBassMiddleTrebleWithConfiguration(this IProgram program)
        {
            return program.HasBassMiddleTreble && !AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.BassMiddleTrebleControl);
        }

        public static bool HasWindReductionWithConfiguration(this IProgram program)
        {
            return program.HasWindReduction && !AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.WindReductionControl);
        }

        public static bool HasNoiseReductionWithConfiguration(this IProgram program)
        {
            return program.HasNoiseReduction && !AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.NoiseReductionControl);
        }
    }

}
