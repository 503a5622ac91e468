/*
 * Copies the default microphone and streamer attenuation from the property into the instrument's
 * default volumes. ApplyValue writes nothing back and returns a completed task, and
 * ModelProperties is empty.
 */
using System.Threading.Tasks;
using BLE.HI;
using CyveZo.XPlatform.CloudCommonData;

namespace Model
{
    public class HIAttenuationDefaults : HIPlatformInstrumentPipe<GNAttenuationDefaults>
    {
        public override string[] ModelProperties
        {
            get
            {
                return new string[] { };
            }
        }

        public override Task ApplyValue(GNAttenuationDefaults property, HearingInstrument instrument)
        {
            return Task.FromResult<object>(null);
        }

        public override void ValueChanged(GNAttenuationDefaults property, HearingInstrument instrument)
        {
            // The flag argument is true only for attenuation 0: for example, 0 gives Volume(0,
            // true) and 6 gives Volume(6, false).
            instrument.DefaultMicrophoneVolume = new Volume(property.GetDefaultMicrophoneAttenuation(), property.GetDefaultMicrophoneAttenuation() == 0);
            instrument.DefaultDeviceVolume = new Volume(property.GetDefaultStreamerAttenuation(), property.GetDefaultStreamerAttenuation() == 0);
        }
    }
}
