namespace Taltalin.Core.Bluetooth.Pairing
{
    /// <summary>
    /// The pairing status.
    /// </summary>
    public enum PairingStatus
    {
        /// <summary>
        /// Nothing happened yet.
        /// </summary>
        None,
        /// <summary>
        /// PairedLeft and PairedRight are states for one side only, while Paired covers the whole
        /// system.
        /// </summary>
        NotPaired,
        Pairing,
        PairedLeft,
        PairedRight,
        Paired,
        Cancelled,
        Failed
    }
}
