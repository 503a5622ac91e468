namespace Taltalin.Core.Sound
{
    #region

    #endregion
    /// <summary>
    /// Class AdaptiveStreamingVolumeStatusChangedArgs.
    /// </summary>
    public class AdaptiveStreamingVolumeStatusChangedArgs
    {
        /// <summary>
        /// Gets or sets the old status.
        /// </summary>
        /// <value>The old status.</value>
        public AdaptiveStreamingVolumeStatus OldStatus { get; set; }

        /// <summary>
        /// Gets or sets the new status.
        /// </summary>
        /// <value>The new status.</value>
        public AdaptiveStreamingVolumeStatus NewStatus { get; set; }
    }
}
