/*
 * Formats Data as colon-separated uppercase hex; for example, {0x0A, 0xFF} gives "0A:FF". Null or
 * empty Data gives an empty string.
 */
namespace BLE.HI
{
	public class ByteArrayProperty : PlatformProperty
    {
        #region HIProperty Implementation

        public string GetByteArray() {
            if (Data == null || Data.Length == 0)
                return "";

            return System.BitConverter.ToString(Data).Replace("-", ":");
        }

        public override string ToString() {
            return GetByteArray();
        }

        #endregion
    }
}
