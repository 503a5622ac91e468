/*
 * Receive-only pipe that turns the reported stream type into the instrument's mix-in state.
 * ApplyValue sends nothing and ModelProperties returns an empty array.
 */
using System.Threading.Tasks;
using BLE.HI;
using CyveZo.XPlatform.CloudCommonData;

namespace Model
{
    public class HIStreamTypePipe : HIPlatformInstrumentPipe<GNStreamType>
    {
        public override string[] ModelProperties
        {
            get
            {
                return new string[] { };
            }
        }

        public override Task ApplyValue(GNStreamType property, HearingInstrument instrument)
        {
            return Task.FromResult<object>(null);
        }

        public override void ValueChanged(GNStreamType property, HearingInstrument instrument)
        {
            // Stream types other than iPhoneMixIn and BTBMixIn fall through to NoMixIn, so a new
            // stream type clears any previous mix-in.
            var mixInState = HIMixInState.NoMixIn;
            var streamType = property.StreamType;

            if (streamType == StreamType.iPhoneMixIn)
            {
                mixInState = HIMixInState.iPhoneMixIn;
            }
            else if (streamType == StreamType.BTBMixIn)
            {
                mixInState = HIMixInState.BTBMixIn;
            }

            // Assigned once after the choice is made: for example, StreamType.BTBMixIn sets
            // HIMixInState.BTBMixIn, and any type not checked above sets NoMixIn.
            instrument.MixInState = mixInState;
        }
    }
}
