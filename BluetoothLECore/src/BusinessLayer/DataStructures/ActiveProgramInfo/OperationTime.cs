/*
 * Wraps a single integer in OperationTimeValue; DeepCopy returns a new instance carrying the same
 * number.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo
{
    public class OperationTime
    {
        public virtual int OperationTimeValue { get; set; }

        internal OperationTime DeepCopy()
        {
            return new OperationTime
                       {
                           OperationTimeValue = this.OperationTimeValue
                       };
        }
    }
}
