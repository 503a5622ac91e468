using System;

namespace Model
{
    /// <summary>
    /// Represents Firmware Update exceptions.
    /// </summary>
    public class FirmwareUpdateException : Exception
    {
        #region Public Properties
        
        /// <summary>
        /// Firmware update idle status for the exception
        /// </summary>
        public FirmwareUpdateManagerFirmwareUpdateIdleStatus IdleStatus { get; private set; }
        /// <summary>
        /// Firmware update progress at exception
        /// </summary>
        public FirmwareUpdateProgress FailedWithProgress { get; private set; }
        /// <summary>
        /// Indicates whether a rollback is required
        /// </summary>
        public bool RollbackRequired { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Creates an idle FW update with the supplied parameters.
        /// </summary>
        /// <param name="idleStatus">The idle status of the FW update.</param>
        /// <param name="failedWithProgress">The FW update progress of the exception occured.</param>
        /// <param name="rollbackRequired">true if a roolback is needed, false otherwise</param>
        public FirmwareUpdateException(FirmwareUpdateManagerFirmwareUpdateIdleStatus idleStatus, FirmwareUpdateProgress failedWithProgress, bool rollbackRequired = false)
        {
            // All three values are fixed at construction. The base Exception is built without a
            // message, so Message holds the default text.
            IdleStatus = idleStatus;
            // FirmwareUpdateProgress is a struct, so this holds a snapshot taken at the moment of
            // failure.
            FailedWithProgress = failedWithProgress;
            RollbackRequired = rollbackRequired;
        }
        #endregion
 
    }
}
