/*
 * Wraps a single integer value; the V6 class derives from it without changes.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5
{
    public class OperationTime
    {
        public virtual int OperationTimeValue { get; set; }
    }
}
