using System;

namespace CyveZo.XPlatform.Helpers
{
    /// <summary>
    /// The form a client licence comes in: the plain XML document or its encrypted (Base64) form.
    /// </summary>
    public enum LicenseType
    {
        Unknown,
        Xml,
        Encrypted
    }

    public static class EncryptDecryptHelper
    {
        /// <summary>
        /// Tells the licence form from its text; the licence itself is not opened.
        /// </summary>
        public static LicenseType GetLicenseType(string license)
        {
            if (string.IsNullOrWhiteSpace(license))
            {
                return LicenseType.Unknown;
            }
            var text = license.Trim();
            if (text.StartsWith("<"))
            {
                return LicenseType.Xml;
            }
            var buffer = new byte[text.Length];
            return Convert.TryFromBase64String(text, buffer, out _) ? LicenseType.Encrypted : LicenseType.Unknown;
        }
    }
}
