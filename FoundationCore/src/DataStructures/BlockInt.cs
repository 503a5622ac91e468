namespace Foundation.Core.BusinessLayer.DataStructures
{
    /// <summary>
    /// An integer field of BitLength bits starting at bit BitIndex of its block.
    /// </summary>
    public class BlockInt
    {
        public BlockInt(int bitIndex, int bitLength)
        {
            BitIndex = bitIndex;
            BitLength = bitLength;
        }

        public int BitIndex { get; }

        public int BitLength { get; }

        public int Value { get; set; }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
