using System;
using System.Collections.Generic;
using System.Linq;

namespace CyveZo.XPlatform.CommonDataFormatAPI.Models
{
    /// <summary>
    /// One block of a firmware image as written to the instrument.
    /// </summary>
    public class FirmwareChunk
    {
        public byte[] Data { get; set; }
        public int ChunkDataLength { get; set; }
    }

    /// <summary>
    /// A firmware image: its version, its certificate (Base64) and the chunks to write.
    /// </summary>
    public class FirmwareUpdateData
    {
        public string FirmwareVersion { get; set; }
        public string FirmwareCertificate { get; set; }
        public List<FirmwareChunk> FirmwareChunks { get; set; } = new List<FirmwareChunk>();

        public byte[] GetFirmwareCertificateRawData()
        {
            return string.IsNullOrEmpty(FirmwareCertificate) ? new byte[0] : Convert.FromBase64String(FirmwareCertificate);
        }
    }

    /// <summary>
    /// The payload of a firmware package as the cloud delivers it.
    /// </summary>
    public class FirmwareUpdatePackageData
    {
        public FirmwareUpdateData FirmwareData { get; set; }
    }

    public static class FirmwareUpdatePackageDataExtension
    {
        /// <summary>
        /// A package is usable when it names a version, carries a certificate and at least one
        /// chunk, and every chunk holds as many bytes as it declares.
        /// </summary>
        public static bool IsRFUPackageDataValid(this FirmwareUpdatePackageData packageData)
        {
            var firmware = packageData?.FirmwareData;
            return firmware != null
                && !string.IsNullOrEmpty(firmware.FirmwareVersion)
                && firmware.GetFirmwareCertificateRawData().Length > 0
                && firmware.FirmwareChunks != null && firmware.FirmwareChunks.Count > 0
                && firmware.FirmwareChunks.All(c => c?.Data != null && c.Data.Length == c.ChunkDataLength);
        }
    }
}
