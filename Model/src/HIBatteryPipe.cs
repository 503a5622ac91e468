/*
 * Receive-only pipe for the battery level: ValueChanged copies the property's battery level onto
 * the instrument, while ApplyValue sends nothing and returns a completed task. ModelProperties
 * returns a new empty array.
 */
using System.Threading.Tasks;
using BLE.HI;
using CyveZo.XPlatform.CloudCommonData;

namespace Model
{
    public class HIBatteryPipe : HIPlatformInstrumentPipe<GNBatteryLevel>
    {
        public override string[] ModelProperties
        {
            get
            {
                return new string[] { };
            }
        }

        public override Task ApplyValue(GNBatteryLevel property, HearingInstrument instrument)
        {
            return Task.FromResult<object>(null);
        }

        public override void ValueChanged(GNBatteryLevel property, HearingInstrument instrument)
        {
            instrument.BatteryLevel = property.GetBatteryLevel();
        }
    }


}
