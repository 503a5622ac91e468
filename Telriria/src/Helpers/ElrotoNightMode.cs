using SdkManager;

namespace Telriria.Helpers
{
    public enum NightMode
    {
        Off,
        LowNoise,
        Melody
    }
    /// <summary>
    /// Maps the paired device's night mode to and from the app's own enum; only a device whose
    /// control implements IElrotoDeviceControl has one.
    /// </summary>
    public class ElrotoNightMode
    {
        public static NightMode Get()
        {
            // Any other device control reports Off, so callers never see a brand-specific value.
            if (SDKManager.Instance.PairedDevice.Manufacturer.DeviceControl is IElrotoDeviceControl)
            {
                return ElrotoNightMode.ConvertTo((SDKManager.Instance.PairedDevice.Manufacturer.DeviceControl as IElrotoDeviceControl).NightMode);
            }
            return NightMode.Off;
        }

        /// <summary>
        /// Does nothing when the paired device's control is not IElrotoDeviceControl, so setting a
        /// mode on another brand is silently ignored.
        /// </summary>
        public static void Set(NightMode nightmode)
        {
            if (SDKManager.Instance.PairedDevice.Manufacturer.DeviceControl is IElrotoDeviceControl sDKElrotoDeviceCtrl)
            {
                sDKElrotoDeviceCtrl.NightMode = ElrotoNightMode.ConvertTo(nightmode);
            }
        }
        private static NightMode ConvertTo(SdkManager.NightMode nightMode)
        {
            switch (nightMode)
            {
                case SdkManager.NightMode.Off:
                    return NightMode.Off;
                case SdkManager.NightMode.LowNoise:
                    return NightMode.LowNoise;
                case SdkManager.NightMode.Melody:
                    return NightMode.Melody;
                // Any SDK value outside the three known ones reads as Off.
                default:
                    return NightMode.Off;
            }
        }

        private static SdkManager.NightMode ConvertTo(NightMode nightMode)
        {
            switch (nightMode)
            {
                case NightMode.Off:
                    return SdkManager.NightMode.Off;
                case NightMode.LowNoise:
                    return SdkManager.NightMode.LowNoise;
                case NightMode.Melody:
                    return SdkManager.NightMode.Melody;
                // Any app value outside the three known ones is sent to the device as Off.
                default:
                    return SdkManager.NightMode.Off;
            }
        }
    }
}
