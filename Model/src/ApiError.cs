using System;

namespace Model
{
    #region Discovery Exceptions

    /// <summary>
    /// This base class is used when discovery is aborted for any reason.
    /// </summary>
    public class DiscoveryAbortedException : Exception
    {
        /// <summary>
        /// What is the reason that the discovery has been aborted.
        /// </summary>
        public DiscoveryAbortReason AbortReason { get; private set; }
        /// <summary>
        /// The discovery has been aborted with the specified reason
        /// </summary>
        public DiscoveryAbortedException(DiscoveryAbortReason abortReason)
        {
            // The reason is set once here and has a private setter, so catch blocks can branch on
            // AbortReason without it changing after the throw.
            this.AbortReason = abortReason;
        }
    }

    /// <summary>
    /// This derived class is used when the product information is corrupt and discovery is aborted for that reason.
    /// </summary>
    public class DiscoveryAbortedProductInformationException : DiscoveryAbortedException
    {
        /// <summary>
        /// Contains the product informaiton that might be present in the exception.
        /// </summary>
        public HearingInstrumentInfo HearingInstrumentInfo { get; private set; }

        /// <summary>
        /// The discovery has been aborted because the product information is corrupt.
        /// </summary>
        public DiscoveryAbortedProductInformationException(DiscoveryAbortReason abortReason, HearingInstrumentInfo hearingInstrumentInfo) : base(abortReason)
        {
            // The product information is stored as given and may be null. Handlers should check it
            // before reading fields from a corrupt product record.
            this.HearingInstrumentInfo = hearingInstrumentInfo;
        }
    }

    #endregion // Discovery Exceptions

    #region Fitting Exceptions

    /// <summary>
    /// Exception with six main types:
    /// - RFT_CORRUPT
    /// - RFT_CERTIFICATE_EXPIRED_FITTER
    /// - RFT_CERTIFICATE_EXPIRED_INSTRUMENT
    /// - RFT_VOLUME_UNDERFLOW
    /// - RFT_VOLUME_OVERFLOW
    /// - RFT_CORE_TIMING_ERROR
    /// </summary>
    public class RFTCertificateException : System.Security.SecurityException
    {
        /// <summary>
        /// Derives from SecurityException, so a handler that catches SecurityException also catches
        /// these certificate and RFT errors, including the volume and timing cases listed above.
        /// </summary>
        public RFTCertificateException()
        { }
        public RFTCertificateException(string message) : base(message)
        { }
    }

    /// <summary>
    /// Exception with two main types:
    /// - RFT_FITTING_BLOCK_CORRUPT
    /// - RFT_FITTING_BLOCK_NOT_PRESENT
    /// </summary>
    public class RFTFittingBlockException : Exception
    {
        /// <summary>
        /// Derives from Exception directly, so it is caught only by its own type or by a general
        /// Exception handler.
        /// </summary>
        public RFTFittingBlockException()
        { }
        public RFTFittingBlockException(string message) : base(message)
        { }
    }

    /// <summary>
    /// Exception with main type:
    /// - RFT_REBOOT_HI
    /// </summary>
    public class RFTRebootHIException : TimeoutException
    {
        /// <summary>
        /// Derives from TimeoutException, so any handler written for timeouts also catches a
        /// hearing instrument reboot.
        /// </summary>
        public RFTRebootHIException()
        { }
        public RFTRebootHIException(string message) : base(message)
        { }
    }

    #endregion
}
