/*
 * Places the ArcAddress BlockInt within a block whose start index and length the constructor
 * passes to BaseBlock.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6
{
    using Foundation.Core.BusinessLayer.DataStructures;

    public class ArcBlock : BaseBlock
    {
        public ArcBlock(int startIndex, int length)
            : base(startIndex, length)
        {
        }

        public virtual BlockInt ArcAddress { get; set; } = new BlockInt(4, 4);
    }
}
