namespace Taltalin.Core.Bluetooth.Scanning
{
    /// <summary>
    /// Holds arguments for ScanStatusChangedCallback.
    /// </summary>
    public class ScanStatusChangedArgs
    {
        /// <summary>
        /// Gets or sets the old status.
        /// </summary>
        /// <value>The old status.</value>
        public ScanStatus OldStatus { get; set; }
        /// <summary>
        /// Gets or sets the new status.
        /// </summary>
        /// <value>The new status.</value>
        public ScanStatus NewStatus { get; set; }
    }
}
