/*
 * Carries the gain and sound-balance integers, plus a DeepCopy that ActiveProgramInfo calls when
 * it clones itself.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo
{
    public class FineTuning
    {
        public virtual int Gain { get; set; }

        public virtual int SoundBalance { get; set; }

        /// <summary>
        /// Copies both ints into a fresh instance.
        /// </summary>
        internal FineTuning DeepCopy()
        {
            return new FineTuning
                       {
                           Gain = this.Gain,
                           SoundBalance = this.SoundBalance
                       };
        }
    }
}
