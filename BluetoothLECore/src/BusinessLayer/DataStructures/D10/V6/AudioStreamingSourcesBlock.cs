/*
 * Reuses the V5 streaming-sources block but replaces its source field with one of its own.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6
{
    using BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5;

    using Foundation.Core.BusinessLayer.DataStructures;

    public class AudioStreamingSourcesBlock : BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5.AudioStreamingSourcesBlock
    {
        public AudioStreamingSourcesBlock(int startIndex, int length)
            : base(startIndex, length)
        {
        }

        /// <summary>
        /// Because this is an override, V6 instances return BlockInt(3, 5) for this field in place
        /// of the instance the V5 base declares.
        /// </summary>
        public override BlockInt AudioStreamingSource { get; set; } = new BlockInt(3, 5);
    }
}
