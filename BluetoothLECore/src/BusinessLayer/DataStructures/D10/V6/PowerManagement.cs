/*
 * Extends the V5 power data with PowerOnDelay and overrides the two inherited integers.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6
{
    public class PowerManagement : BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5.PowerManagement
    {
        public override int BatteryStatus { get; set; }

        public override int LowBatteryInterval { get; set; }

        public virtual int PowerOnDelay { get; set; }
    }
}
