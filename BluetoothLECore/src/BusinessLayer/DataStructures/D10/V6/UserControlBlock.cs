/*
 * Lays out the V6 user-control fields, overriding ten V5 fields and adding Slnf and Nele.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6
{
    using BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5;

    using Foundation.Core.BusinessLayer.DataStructures;

    public class UserControlBlock : BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5.UserControlBlock
    {
        public UserControlBlock(int startIndex, int length)
            : base(startIndex, length)
        {
        }

        /// <summary>
        /// The fields run downward from 28, and each first argument equals the next field's first
        /// argument plus that field's second. For example, CurrentVcPosition (28,4) follows
        /// CurrentProgram (25,3) because 25+3=28. The chain continues through StandBy at 24,
        /// SoundBalance at 20, then 19, 18, 14, 10, 9, 8 and Slnf at 4, ending with Nele at 3.
        /// </summary>
        public override BlockInt CurrentVcPosition { get; set; } = new BlockInt(28, 4);

        public override BlockInt CurrentProgram { get; set; } = new BlockInt(25, 3);

        public override BlockBool StandBy { get; set; } = new BlockBool(24, 1);

        public override BlockInt SoundBalance { get; set; } = new BlockInt(20, 4);

        public override BlockBool AudioShoeDetected { get; set; } = new BlockBool(19, 1);

        public override BlockBool TCoilDetected { get; set; } = new BlockBool(18, 1);

        public override BlockInt TinnitusVc { get; set; } = new BlockInt(14, 4);

        public override BlockInt IntelliZoom { get; set; } = new BlockInt(10, 4);

        public override BlockBool ReceiverMuted { get; set; } = new BlockBool(9, 1);

        public override BlockBool MicMuted { get; set; } = new BlockBool(8, 1);

        public virtual BlockInt Slnf { get; set; } = new BlockInt(4, 4);

        public virtual BlockBool Nele { get; set; } = new BlockBool(3, 1);
    }
}
