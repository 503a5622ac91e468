/*
 * Holds one streaming-source enum; the V6 type derives from it without adding members.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5
{
    using Foundation.Core.BusinessLayer.Commands;

    public class AudioStreamingSource
    {
        public virtual EnumAudioStreamingSource AudioStreamingSourceValue { get; set; }
    }
}
