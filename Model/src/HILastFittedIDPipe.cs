/*
 * Syncs the last fitted id in both directions: ValueChanged copies the id read from the property
 * onto the instrument, and ApplyValue writes the instrument's id back through the property.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using BLE.HI;
using CyveZo.XPlatform.CloudCommonData;

namespace Model
{
    public class HILastFittedIDPipe : HIPlatformInstrumentPipe<GNLastFittedID>
    {
        public override string[] ModelProperties
        {
            get
            {
                return new string[] { };
            }
        }

        public override async Task ApplyValue(GNLastFittedID property, HearingInstrument instrument)
        {
            // BitConverter uses the machine's byte order and the byte width of LastFittedId's
            // type.
            await property.Write(BitConverter.GetBytes(instrument.LastFittedId));
        }

        public override void ValueChanged(GNLastFittedID property, HearingInstrument instrument)
        {
            instrument.LastFittedId = property.GetLastFittedID();
        }
    }
}
