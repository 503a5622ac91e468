/*
 * A plain holder for a classifier integer and a flag that V6 overrides.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5
{
    public class Classifier
    {
        public virtual int ClassifierValue { get; set; }

        public virtual bool Fb4HNewData { get; set; }
    }
}
