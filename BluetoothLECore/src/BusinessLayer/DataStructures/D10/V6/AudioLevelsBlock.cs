/*
 * Keeps the V5 audio-level field layout and only forwards the start index and length to the V5
 * constructor.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6
{
    public class AudioLevelsBlock : BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5.AudioLevelsBlock
    {
        public AudioLevelsBlock(int startIndex, int length)
            : base(startIndex, length)
        {
        }
    }
}
