namespace Taltalin.Core.Sound
{
    /// <summary>
    /// Class StreamingVolumeChangedArgs.
    /// </summary>
    public class StreamingVolumeChangedArgs
    {
        /// <summary>
        /// Gets or sets the old value.
        /// </summary>
        /// <value>The old value.</value>
        public StreamingVolume OldValue { get; set; }

        /// <summary>
        /// Gets or sets the new value.
        /// </summary>
        /// <value>The new value.</value>
        public StreamingVolume NewValue { get; set; }
    }
}
