/*
 * Maps each user-control value to a BlockBool or BlockInt within a block whose start index and
 * length the constructor supplies.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5
{
    using Foundation.Core.BusinessLayer.DataStructures;

    public class UserControlBlock : BaseBlock
    {
        public UserControlBlock(int startIndex, int length)
            : base(startIndex, length)
        {
        }

        /// <summary>
        /// DeviceLocked has no initializer, so it stays null until a caller assigns it.
        /// </summary>
        public virtual BlockBool DeviceLocked { get; set; }

        /// <summary>
        /// Read in first-argument order, the fields chain without gaps: StandBy (0,1),
        /// CurrentProgram (1,3), CurrentVcPosition (4,4), MixMode (8,2), then 10, 11, 12, 16 and
        /// 20. Each start equals the previous start plus its second argument, up to 24. MicMuted
        /// and ReceiverMuted sit at 30 and 31.
        /// </summary>
        public virtual BlockInt CurrentVcPosition { get; set; } = new BlockInt(4, 4);

        public virtual BlockInt CurrentProgram { get; set; } = new BlockInt(1, 3);

        public virtual BlockInt SoundBalance { get; set; } = new BlockInt(12, 4);

        public virtual BlockInt MixMode { get; set; } = new BlockInt(8, 2);

        public virtual BlockInt TinnitusVc { get; set; } = new BlockInt(20, 4);

        public virtual BlockInt IntelliZoom { get; set; } = new BlockInt(16, 4);

        public virtual BlockBool StandBy { get; set; } = new BlockBool(0, 1);

        public virtual BlockBool AudioShoeDetected { get; set; } = new BlockBool(11, 1);

        public virtual BlockBool TCoilDetected { get; set; } = new BlockBool(10, 1);

        public virtual BlockBool ReceiverMuted { get; set; } = new BlockBool(31, 1);

        public virtual BlockBool MicMuted { get; set; } = new BlockBool(30, 1);
    }
}
