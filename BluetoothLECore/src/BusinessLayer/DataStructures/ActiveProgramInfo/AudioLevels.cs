/*
 * A mutable pair of integer levels that ActiveProgramInfo holds, prints and copies.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo
{
    public class AudioLevels
    {
        public virtual int CrossLevel { get; set; }

        public virtual int MicrophoneAttenuation { get; set; }

        /// <summary>
        /// Both fields are ints, so copying their values yields a fully independent instance.
        /// </summary>
        internal AudioLevels DeepCopy()
        {
            return new AudioLevels
                       {
                           CrossLevel = this.CrossLevel,
                           MicrophoneAttenuation = this.MicrophoneAttenuation
                       };
        }
    }
}
