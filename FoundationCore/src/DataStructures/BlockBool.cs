namespace Foundation.Core.BusinessLayer.DataStructures
{
    /// <summary>
    /// A flag field starting at bit BitIndex of its block; it is set when any of its BitLength
    /// bits is set.
    /// </summary>
    public class BlockBool
    {
        public BlockBool(int bitIndex, int bitLength)
        {
            BitIndex = bitIndex;
            BitLength = bitLength;
        }

        public int BitIndex { get; }

        public int BitLength { get; }

        public bool Value { get; set; }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
