/*
 * Keeps the selected program's standard features and the instrument's standard feature property in
 * step. ApplyValue writes the program's BLE feature data to the instrument, and ValueChanged
 * stores received data into the program. Its model property list names
 * CurrentFeatureValuesChanged.
 */
using System;
using System.Threading.Tasks;
using BLE.HI;

namespace Model
{
    public class HIStandardFeaturePipe : HIPlatformInstrumentPipe<GNStdFeatures>
    {
        public override string[] ModelProperties
        {
            get
            {
                return new string[] 
                { 
                    "CurrentFeatureValuesChanged", 
                };
            }
        }

        public override async Task ApplyValue(GNStdFeatures property, HearingInstrument instrument)
        {
            // Both methods need the selected program to be a Program, since the as cast otherwise
            // yields null before use.
            var program = instrument.GetSelectedProgram() as Program;
            var features = property.GetLastKnownStdFeatures();
            await property.SetStdFeatures(program.StandardFeatures.StandardFeaturesBLE);
        }

        public override void ValueChanged(GNStdFeatures property, HearingInstrument instrument)
        {
            var program = instrument.GetSelectedProgram() as Program;
            program.SetStandardFeatures(property.Data);
        }
    }
}
