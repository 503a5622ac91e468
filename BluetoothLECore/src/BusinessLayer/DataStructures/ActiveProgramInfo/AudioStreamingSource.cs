/*
 * Wraps one streaming-source enum value so ActiveProgramInfo can hold, print and copy it.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo
{
    using Foundation.Core.BusinessLayer.Commands;

    public class AudioStreamingSource
    {
        public virtual EnumAudioStreamingSource AudioStreamingSourceValue { get; set; }

        /// <summary>
        /// An enum is a value type, so this assignment copies the value and the new instance shares
        /// nothing with the source.
        /// </summary>
        internal AudioStreamingSource DeepCopy()
        {
            return new AudioStreamingSource
                       {
                           AudioStreamingSourceValue = this.AudioStreamingSourceValue
                       };
        }
    }
}
