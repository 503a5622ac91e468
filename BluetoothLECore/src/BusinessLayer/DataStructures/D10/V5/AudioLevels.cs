/*
 * A plain pair of integer level properties with no copy or comparison logic.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5
{
    public class AudioLevels
    {
        public virtual int CrossLevel { get; set; }

        public virtual int MicrophoneAttenuation { get; set; }
    }
}
