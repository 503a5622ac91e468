namespace Taltalin.Core.Sound
{
    /// <summary>
    /// Class StreamingSourceStatusChangedArgs.
    /// </summary>
    public class StreamingSourceStatusChangedArgs
    {
        /// <summary>
        /// Gets or sets the old value.
        /// </summary>
        /// <value>The old value.</value>
        public StreamingSourceStatus OldValue { get; set; }

        /// <summary>
        /// Gets or sets the new value.
        /// </summary>
        /// <value>The new value.</value>
        public StreamingSourceStatus NewValue { get; set; }
    }
}
