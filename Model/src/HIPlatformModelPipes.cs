/*
 * Pipes for the active program, melody and LED properties. The program pipe raises
 * OngoingProgramChange in both directions and keeps it raised for about 10 ms after the change;
 * melody and LED apply the model value by writing it as a single byte.
 */
using System.Threading.Tasks;
using BLE.HI;

namespace Model
{
    public class HICurrentActiveProgramPipe : HIPlatformInstrumentPipe<GNCurrentActiveProgram>
    {
        public override string[] ModelProperties => new[] { nameof(HearingInstrument.SelectedProgramIndex) };

        /// <summary>
        /// As an async void method this returns at its first await, so PipeToModelInstrument clears
        /// its gate bit while OngoingProgramChange is still true for the delay.
        /// </summary>
        public override async void ValueChanged(GNCurrentActiveProgram property, HearingInstrument instrument)
        {
            instrument.OngoingProgramChange = true;
            instrument.SelectedProgramIndex = (ProgramIndex)property.GetProgramIndexSelector();
            await Task.Delay(10);
            instrument.OngoingProgramChange = false;
        }

        public override async Task ApplyValue(GNCurrentActiveProgram property, HearingInstrument instrument)
        {
            instrument.OngoingProgramChange = true;
            byte selectorValue = (byte)instrument.SelectedProgramIndex;
            // The write is skipped when the device is already on that program, but the flag is
            // still raised for the full delay.
            if (selectorValue != property.GetCurrentActiveProgram())
                await property.SetCurrentActiveProgram(selectorValue);
            await Task.Delay(10);
            instrument.OngoingProgramChange = false;
        }
    }

    public class HIMelodyPipe : HIPlatformInstrumentPipe<GNMelody>
    {
        public override string[] ModelProperties => new[] { nameof(HearingInstrument.Melody) };

        public override async Task ApplyValue(GNMelody property, HearingInstrument instrument)
        {
            // The write happens on every apply, even when the device already holds this melody;
            // the enum value is cast to one byte.
            await property.Write(new byte[] { (byte)instrument.Melody });
        }

        public override void ValueChanged(GNMelody property, HearingInstrument instrument)
        {
            HearingInstrumentMelody hearingInstrumentMelody = instrument.Melody;
            int melody = property.GetMelody();

            // Values not defined in HearingInstrumentMelody leave the model unchanged; only a
            // defined value is converted and assigned.
            if (System.Enum.IsDefined(typeof(HearingInstrumentMelody), melody))
            {
                hearingInstrumentMelody = (HearingInstrumentMelody)System.Enum.ToObject(typeof(HearingInstrumentMelody), melody);
                instrument.Melody = hearingInstrumentMelody;
            }
        }
    }

    public class HILedPipe : HIPlatformInstrumentPipe<GNLed>
    {
        public override string[] ModelProperties => new[] { nameof(HearingInstrument.Led) };

        public override async Task ApplyValue(GNLed property, HearingInstrument instrument)
        {
            await property.Write(new byte[] { (byte)instrument.Led });
        }

        public override void ValueChanged(GNLed property, HearingInstrument instrument)
        {
            HearingInstrumentLed hearingInstrumentLed = instrument.Led;
            int led = property.GetLed();
            bool defined = System.Enum.IsDefined(typeof(HearingInstrumentLed), led);
        }
    }
}
