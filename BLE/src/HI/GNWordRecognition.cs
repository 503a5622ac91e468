/*
 * Returns the word recognition data in the string form produced by GetByteArray.
 */
namespace BLE.HI
{
    public class GNWordRecognition : ByteArrayProperty
    {
        public string GetWordRecognition()
        {
            return this.GetByteArray();
        }
    }
}
