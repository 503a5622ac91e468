/*
 * Reads five fixed firmware package files from the sampleFirmwares folder, one for each property.
 * Each property loads its file on the first read and keeps the raw string in its own backing
 * field, so later reads skip the load.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using FileProviderLib;

namespace Telriria.Providers {
    public class SampleFirmwareProvider : FileProvider {
        public SampleFirmwareProvider Instance => SampleFirmwareProvider.LazyInstance.Value;

        public SampleFirmwareProvider () : base ("sampleFirmwares"){
            
        }

        /// <summary>
        /// Holds the raw loaded content; null until the first read.
        /// </summary>
        private string _FirmwareUpdatePackageDataRaw;
        public string FirmwareUpdatePackageDataRaw {
            get {
                // The cache test is IsNullOrWhiteSpace rather than a null check, so a file that
                // loads as empty or whitespace is read again on every access.
                if (string.IsNullOrWhiteSpace (_FirmwareUpdatePackageDataRaw))
                    _FirmwareUpdatePackageDataRaw = Load ("CyveZo.Dooku1.Wireless.0.40_RIE.BerlinRIE.40.0.rfu");
                return _FirmwareUpdatePackageDataRaw;
            }
        }

        private string _FirmwareUpdatePackageDataOldRaw;
        public string FirmwareUpdatePackageDataOldRaw {
            get {
                if (string.IsNullOrWhiteSpace (_FirmwareUpdatePackageDataOldRaw))
                    _FirmwareUpdatePackageDataOldRaw = Load ("CyveZo.Dooku1.Wireless.0.37_RIE.BerlinRIE.37.0.rfu");
                return _FirmwareUpdatePackageDataOldRaw;
            }
        }

        private string _FirmwareUpdatePackageDataCertificateErrorRaw;
        public string FirmwareUpdatePackageDataCertificateErrorRaw {
            get {
                if (string.IsNullOrWhiteSpace (_FirmwareUpdatePackageDataCertificateErrorRaw))
                    _FirmwareUpdatePackageDataCertificateErrorRaw = Load ("CyveZo.Dooku1.Wireless.0.40_RIE.BerlinRIE.40.0_certificate-error.rfu");
                return _FirmwareUpdatePackageDataCertificateErrorRaw;
            }
        }

        private string _FirmwareUpdatePackageDataChecksumErrorRaw;
        public string FirmwareUpdatePackageDataChecksumErrorRaw {
            get {
                if (string.IsNullOrWhiteSpace (_FirmwareUpdatePackageDataChecksumErrorRaw))
                    _FirmwareUpdatePackageDataChecksumErrorRaw = Load ("CyveZo.Dooku1.Wireless.0.40_RIE.BerlinRIE.40.0_checksum-error.rfu");
                return _FirmwareUpdatePackageDataChecksumErrorRaw;
            }
        }

        private string _FirmwareUpdatePackageDataSignatureErrorRaw;
        public string FirmwareUpdatePackageDataSignatureErrorRaw {
            get {
                if (string.IsNullOrWhiteSpace (_FirmwareUpdatePackageDataSignatureErrorRaw))
                    _FirmwareUpdatePackageDataSignatureErrorRaw = Load ("CyveZo.Dooku1.Wireless.0.40_RIE.BerlinRIE.40.0_signature-error.rfu");
                return _FirmwareUpdatePackageDataSignatureErrorRaw;
            }
        }

        /// <summary>
        /// Created on the first read of Instance; it is reached only through Lazy, so its place
        /// after the properties does not affect initialization.
        /// </summary>
        private static System.Lazy<SampleFirmwareProvider> LazyInstance = new System.Lazy<SampleFirmwareProvider> (() => new SampleFirmwareProvider ());
    }
}
