/*
 * Stores arbitrary objects in an Android Bundle by turning them into bytes with BinaryFormatter
 * and back again. PutObject and GetObject must use the same key, and the object must be
 * serializable for BinaryFormatter.
 */
using Android.Content;
using Android.Runtime;
using Android.OS;
using Java.IO;
using GalaSoft.MvvmLight;
using System.Runtime.Serialization.Formatters.Binary;

namespace Telriria.Droid.Helpers
{
    public static class DeserializeExtensions
    {
        public static byte[] ToByteArray(this object obj)
        {
            var bf = new BinaryFormatter();
            using (var ms = new System.IO.MemoryStream())
            {
                bf.Serialize(ms, obj);
                return ms.ToArray();
            }
        }

        public static object ToObject(this byte[] arrBytes)
        {
            using (var memStream = new System.IO.MemoryStream())
            {
                var binForm = new BinaryFormatter();
                // The bytes are copied into the stream and the position is reset to the start,
                // because Deserialize reads from the current position.
                memStream.Write(arrBytes, 0, arrBytes.Length);
                memStream.Seek(0, System.IO.SeekOrigin.Begin);
                return binForm.Deserialize(memStream);
            }
        }

        public static void PutObject(this Bundle bundle, string key, object obj)
        {
            bundle.PutByteArray(key, obj.ToByteArray());
        }

        public static T GetObject<T>(this Bundle bundle, string key)
        {
            // If the key is missing, GetByteArray gives null and ToObject then throws. A stored
            // object of a different type fails at the cast.
            return (T)bundle.GetByteArray(key).ToObject();
        }
    }

    


}
