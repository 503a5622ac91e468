/*
 * Redefines the power fields for V6 and adds a PowerOnDelay field.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6
{
    using BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5;

    using Foundation.Core.BusinessLayer.DataStructures;

    public class PowerManagementBlock : BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5.PowerManagementBlock
    {
        public PowerManagementBlock(int startIndex, int length)
            : base(startIndex, length)
        {
        }

        /// <summary>
        /// The three fields chain together: PowerOnDelay (0,3), LowBatteryInterval (3,2),
        /// BatteryStatus (5,3). Each first argument is the previous first argument plus its second,
        /// and the second arguments sum to 8.
        /// </summary>
        public virtual BlockInt PowerOnDelay { get; set; } = new BlockInt(0, 3);

        public override BlockInt BatteryStatus { get; set; } = new BlockInt(5, 3);

        public override BlockInt LowBatteryInterval { get; set; } = new BlockInt(3, 2);
    }
}
