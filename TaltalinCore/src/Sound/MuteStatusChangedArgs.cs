namespace Taltalin.Core.Sound
{
    #region

    #endregion
    /// <summary>
    /// Class MuteStatusChangedArgs.
    /// </summary>
    public class MuteStatusChangedArgs
    {
        /// <summary>
        /// Gets or sets the old status.
        /// </summary>
        /// <value>The old status.</value>
        public MuteStatus OldStatus { get; set; }

        /// <summary>
        /// Gets or sets the new status.
        /// </summary>
        /// <value>The new status.</value>
        public MuteStatus NewStatus { get; set; }
    }
}
