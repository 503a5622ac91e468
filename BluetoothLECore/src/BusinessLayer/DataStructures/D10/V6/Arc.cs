/*
 * Holds one integer ArcAddress, whose block field ArcBlock describes.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6
{
    public class Arc
    {
        public virtual int ArcAddress { get; set; }
    }
}
