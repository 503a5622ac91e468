/*
 * Overrides the four V5 gain-band fields for V6.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6
{
    using Foundation.Core.BusinessLayer.DataStructures;

    public class TeleAudiologyBlock : BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5.TeleAudiologyBlock
    {
        public TeleAudiologyBlock(int startIndex, int length)
            : base(startIndex, length)
        {
        }

        /// <summary>
        /// The overriding instances use the same arguments as V5 (19, 14, 9 and 4, each with second
        /// argument 5), so the band layout is the same in both versions.
        /// </summary>
        public override BlockInt GainBand1 { get; set; } = new BlockInt(19, 5);

        public override BlockInt GainBand2 { get; set; } = new BlockInt(14, 5);

        public override BlockInt GainBand3 { get; set; } = new BlockInt(9, 5);

        public override BlockInt GainBand4 { get; set; } = new BlockInt(4, 5);
    }
}
