/*
 * Describes each system-sound flag as a BlockBool within a block whose start index and length the
 * constructor passes to BaseBlock.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5
{
    using Foundation.Core.BusinessLayer.DataStructures;

    public class SystemSoundsBlock : BaseBlock
    {
        public SystemSoundsBlock(int startIndex, int length)
            : base(startIndex, length)
        {
        }

        /// <summary>
        /// Each flag gets its own BlockBool, with a distinct first argument from 1 to 7 and a
        /// second argument of 1; no flag here uses 0. Overrides in a derived class replace these
        /// instances.
        /// </summary>
        public virtual BlockBool HpChange { get; set; } = new BlockBool(7, 1);

        public virtual BlockBool VcScUpDownLimit { get; set; } = new BlockBool(3, 1);

        public virtual BlockBool VcScChange { get; set; } = new BlockBool(4, 1);

        public virtual BlockBool VcScDefault { get; set; } = new BlockBool(2, 1);

        public virtual BlockBool IZoomUpDownLimit { get; set; } = new BlockBool(5, 1);

        public virtual BlockBool PowerOnOff { get; set; } = new BlockBool(6, 1);

        public virtual BlockBool LowBattery { get; set; } = new BlockBool(1, 1);
    }
}
