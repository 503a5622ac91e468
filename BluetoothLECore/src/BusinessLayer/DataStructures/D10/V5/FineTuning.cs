/*
 * A plain holder for the gain and sound-balance integers, with no behaviour of its own.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5
{
    public class FineTuning
    {
        public virtual int Gain { get; set; }

        public virtual int SoundBalance { get; set; }
    }
}
