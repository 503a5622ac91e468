/*
 * Derives from the V5 classifier and redeclares its flag as an override.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6
{
    public class Classifier : BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5.Classifier
    {
        public override bool Fb4HNewData { get; set; }
    }
}
