using BLE;
using System.Linq;

namespace Model
{
    /// <summary>
    /// Maps BLE connection states onto hearing instrument states.
    /// </summary>
    public static class BLEStateExtension
    {
        /// <summary>
        /// Gets the HearingInstrumentState from a BLEDeviceState
        /// </summary>
        /// <param name="deviceState"></param>
        /// <returns></returns>
        public static HearingInstrumentState HIState(this BLEDeviceState deviceState)
        {
            // Connected and any other state not listed below map to NotUsed here, never to
            // Connected.
            switch (deviceState)
            {
                // A disconnected device still counts as Paired.
                case BLEDeviceState.Disconnected:
                    return HearingInstrumentState.Paired;
                case BLEDeviceState.Connecting:
                    return HearingInstrumentState.Connecting;
                default:
                    return HearingInstrumentState.NotUsed;
            }
        }
    }
}
