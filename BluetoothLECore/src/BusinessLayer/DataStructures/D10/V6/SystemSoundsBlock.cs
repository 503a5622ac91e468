/*
 * Moves the seven V5 system-sound flags to new positions for V6 and adds an integer Loudness
 * field.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6
{
    using Foundation.Core.BusinessLayer.DataStructures;

    public class SystemSoundsBlock : BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5.SystemSoundsBlock
    {
        public SystemSoundsBlock(int startIndex, int length)
            : base(startIndex, length)
        {
        }

        /// <summary>
        /// The flags use first arguments from 15 down to 9, one each, with a second argument of 1.
        /// Loudness is BlockInt(5, 3), so 5 plus 3 gives 8, and no field here starts at 8.
        /// </summary>
        public override BlockBool HpChange { get; set; } = new BlockBool(15, 1);

        public override BlockBool PowerOnOff { get; set; } = new BlockBool(14, 1);

        public override BlockBool IZoomUpDownLimit { get; set; } = new BlockBool(13, 1);

        public override BlockBool VcScChange { get; set; } = new BlockBool(12, 1);

        public override BlockBool VcScUpDownLimit { get; set; } = new BlockBool(11, 1);

        public override BlockBool VcScDefault { get; set; } = new BlockBool(10, 1);

        public override BlockBool LowBattery { get; set; } = new BlockBool(9, 1);

        public virtual BlockInt Loudness { get; set; } = new BlockInt(5, 3);
    }
}
