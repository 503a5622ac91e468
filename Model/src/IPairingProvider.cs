namespace Model
{
    using Common;
    using Persistence;
    using System;

    /// <summary>
    /// Definition for enum used for pairing configuration
    /// </summary>
    [Flags]
    public enum PairingConfiguration
    {
        /// <summary>
        /// None;
        /// </summary>
        None = 0,

        /// <summary>
        /// Left;
        /// </summary>
        Left = 1,

        /// <summary>
        /// Right;
        /// </summary>
        Right = 2,

        /// <summary>
        /// Both (Left and Right are or'ed );
        /// </summary>
        Both = Left | Right
    }

    /// <summary>
    /// Interface definition for the pairing provider
    /// </summary>
    public interface IPairingProvider : IManager
    {
        /// <summary>
        /// Raised with plain EventArgs. Read Configuration again to see the new pairing.
        /// </summary>
        event EventHandler OnPairingChanged;

        /// <summary>
        /// Property to expose the configuration used
        /// </summary>
        PairingConfiguration Configuration { get; }
    }
}
