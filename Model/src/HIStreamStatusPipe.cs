/*
 * Receive-only pipe that copies the stream status connection flag into the instrument's
 * IsDeviceConnected. ApplyValue sends nothing and returns a completed task, and ModelProperties is
 * empty.
 */
using System.Threading.Tasks;
using BLE.HI;
using CyveZo.XPlatform.CloudCommonData;

namespace Model
{
    public class HIStreamStatusPipe : HIPlatformInstrumentPipe<GNStreamStatus>
    {
        public override string[] ModelProperties
        {
            get
            {
                return new string[] { };
            }
        }

        public override Task ApplyValue(GNStreamStatus property, HearingInstrument instrument)
        {
            return Task.FromResult<object>(null);
        }

        public override void ValueChanged(GNStreamStatus property, HearingInstrument instrument)
        {
            instrument.IsDeviceConnected = property.IsConnected;
        }
    }
}
