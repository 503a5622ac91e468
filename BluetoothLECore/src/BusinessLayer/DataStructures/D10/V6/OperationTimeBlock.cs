/*
 * Keeps the V5 operation-time layout and only forwards the start index and length to the V5
 * constructor.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6
{
    public class OperationTimeBlock : BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5.OperationTimeBlock
    {
        public OperationTimeBlock(int startIndex, int length)
            : base(startIndex, length)
        {
        }
    }
}
