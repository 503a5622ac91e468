/*
 * An empty subclass carrying the V5 operation-time value under the V6 namespace.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6
{
    public class OperationTime : BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5.OperationTime
    {
    }
}
