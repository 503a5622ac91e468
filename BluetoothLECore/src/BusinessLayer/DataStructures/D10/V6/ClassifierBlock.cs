/*
 * Derives from the V5 classifier block and changes only where the data flag sits.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6
{
    using Foundation.Core.BusinessLayer.DataStructures;

    public class ClassifierBlock : BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5.ClassifierBlock
    {
        public ClassifierBlock(int startIndex, int length)
            : base(startIndex, length)
        {
        }
        /// <summary>
        /// V6 instances use BlockBool(7, 1) for this flag instead of the base instance.
        /// </summary>
        public override BlockBool Fb4HData { get; set; } = new BlockBool(7, 1);
    }
}
