/*
 * Receive-only pipe for the instrument state: ValueChanged maps InCharger to Charging or
 * NotCharging and copies the audio streaming flag, while ApplyValue sends nothing.
 */
using System.Threading.Tasks;
using BLE.HI;
using CyveZo.XPlatform.CloudCommonData;

namespace Model
{
    public class HIStatePipe : HIPlatformInstrumentPipe<GNHiState>
    {
        public override string[] ModelProperties
        {
            get
            {
                return new string[] { };
            }
        }

        public override Task ApplyValue(GNHiState property, HearingInstrument instrument)
        {
            return Task.FromResult<object>(null);
        }

        public override void ValueChanged(GNHiState property, HearingInstrument instrument)
        {
            // Both fields are written on every notification, even if only one of them changed.
            instrument.BatteryChargerState = property.InCharger ? HIBatteryChargerState.Charging : HIBatteryChargerState.NotCharging;
            instrument.IsStreamingAudio = property.StreamingAudio;
        }
    }
}
