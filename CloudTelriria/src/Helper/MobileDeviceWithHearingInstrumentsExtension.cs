/*
 * Picks the left-ear or right-ear hearing instrument out of a mobile device's instrument list.
 */
using CyveZo.XPlatform.CloudAgentMobile.Models;
using CyveZo.XPlatform.CloudCommonData.Models;
using CyveZo.XPlatform.Common;
using System.Linq;

namespace CloudTelriria.Helper
{
    public static class MobileDeviceWithHearingInstrumentsExtension
    {
        public static HearingInstrumentDataModel LeftHA(this MobileDeviceWithHearingInstruments mobileDeviceWithHearingInstruments)
        {
            // Returns null when the device or its list is null or when no instrument has that
            // side; if several match, the first in list order wins, and a Bilateral instrument is
            // returned by neither method.
            return mobileDeviceWithHearingInstruments?.HearingInstruments?.FirstOrDefault(x => x.EarSide == EarSide.Left);
        }

        public static HearingInstrumentDataModel RightHA(this MobileDeviceWithHearingInstruments mobileDeviceWithHearingInstruments)
        {
            return mobileDeviceWithHearingInstruments?.HearingInstruments?.FirstOrDefault(x => x.EarSide == EarSide.Right);
        }
    }
}
