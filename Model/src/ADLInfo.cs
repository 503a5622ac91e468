namespace Model
{
    /// <summary>
    /// The activity data log an instrument hands out: its raw bytes and the instrument's timestamp
    /// of the reading. Default() is the answer of an instrument that gave none.
    /// </summary>
    public class ADLInfo
    {
        public ADLInfo(ushort timestamp, byte[] adlData)
        {
            Timestamp = timestamp;
            ADLData = adlData;
        }

        public ushort Timestamp { get; set; }

        public byte[] ADLData { get; set; }

        public static ADLInfo Default()
        {
            return new ADLInfo(0, null);
        }
    }
}
