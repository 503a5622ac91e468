using System;

namespace CyveZo.XPlatform.Helpers
{
    /// <summary>
    /// Byte arrays travel to and from the cloud as Base64 text.
    /// </summary>
    public static class ConversionHelpers
    {
        public static string GetBase64StringFromBytes(byte[] bytes)
        {
            return bytes == null ? null : Convert.ToBase64String(bytes);
        }

        public static byte[] GetBytesFromBase64EncodedString(string base64)
        {
            return base64 == null ? null : Convert.FromBase64String(base64.Trim().Trim('"'));
        }
    }
}
