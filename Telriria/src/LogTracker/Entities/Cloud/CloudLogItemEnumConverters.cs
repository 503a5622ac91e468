using SdkManager;
using Xamarin.Essentials;

namespace Telriria.LogTracker.Entities.Cloud
{
    /// <summary>
    /// Class with enum converters for CloudLogItem
    /// </summary>
    public static class CloudLogItemEnumConverters
    {
        /// <summary>
        /// Converts <see cref="HearingSystemFittingConfiguration"/> to <see cref="HearingSystemConfigurationType"/>
        /// </summary>
        /// <returns>HearingSystemConfigurationType</returns>
        /// <param name="fittingConfiguration">FittingConfiguration type.</param>
        public static HearingSystemConfigurationType ToHearingSystemConfigurationType(this HearingSystemFittingConfiguration fittingConfiguration)
        {
            // Only Bilateral maps to bino. Unilateral and any unknown value fall through to mono.
            switch (fittingConfiguration)
            {
                case HearingSystemFittingConfiguration.Bilateral: return HearingSystemConfigurationType.bino;
                case HearingSystemFittingConfiguration.Unilateral:
                default:
                    return HearingSystemConfigurationType.mono;
            }
        }

        /// <summary>
        /// Converts <see cref="DevicePlatform"/> to <see cref="PlatformType"/> to use when logging to cloud.
        /// </summary>
        /// <returns>PlatformType</returns>
        /// <param name="platform">Device platform.</param>
        public static PlatformType ToPlatformType(this DevicePlatform platform)
        {
            // DevicePlatform is compared with == rather than switched on, because its values are
            // not compile-time constants.
            if (platform == DevicePlatform.iOS)
            {
                return PlatformType.iOS;
            }
            else if (platform == DevicePlatform.Android)
            {
                return PlatformType.Android;
            }
            else
            {
                // Any platform other than iOS and Android is reported as none.
                return PlatformType.none;
            }
        }
    }
}
