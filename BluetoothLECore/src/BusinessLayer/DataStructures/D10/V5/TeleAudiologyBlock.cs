/*
 * Gives each of the four gain bands a BlockInt within the block whose position the constructor
 * sets.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5
{
    using Foundation.Core.BusinessLayer.DataStructures;

    public class TeleAudiologyBlock : BaseBlock
    {
        public TeleAudiologyBlock(int startIndex, int length)
            : base(startIndex, length)
        {
        }

        /// <summary>
        /// The first arguments step down by 5, which equals each second argument, so band 1 sits
        /// highest at 19 and band 4 lowest at 4.
        /// </summary>
        public virtual BlockInt GainBand1 { get; set; } = new BlockInt(19, 5);

        public virtual BlockInt GainBand2 { get; set; } = new BlockInt(14, 5);

        public virtual BlockInt GainBand3 { get; set; } = new BlockInt(9, 5);

        public virtual BlockInt GainBand4 { get; set; } = new BlockInt(4, 5);
    }
}
