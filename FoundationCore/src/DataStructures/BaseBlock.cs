namespace Foundation.Core.BusinessLayer.DataStructures
{
    /// <summary>
    /// A block of an answer from the hearing instrument: Length bytes from StartIndex. ByteArray
    /// holds the block's bytes once they are cut out of the answer; its fields (BlockInt,
    /// BlockBool) count their bits from the lowest bit of the last byte.
    /// </summary>
    public class BaseBlock
    {
        public BaseBlock(int startIndex, int length)
        {
            StartIndex = startIndex;
            Length = length;
        }

        public int StartIndex { get; }

        public int Length { get; }

        public byte[] ByteArray { get; set; }
    }
}
