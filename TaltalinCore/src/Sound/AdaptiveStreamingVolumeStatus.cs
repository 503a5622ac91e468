namespace Taltalin.Core.Sound
{
    #region

    #endregion
    /// <summary>
    /// Class AdaptiveStreamingVolumeStatus.
    /// </summary>
    public class AdaptiveStreamingVolumeStatus
    {
        /// <summary>
        /// Specifies how the volume level of streaming sound is influenced based on the environmental conditions.
        /// </summary>
        /// <value>The value.</value>
        public NeleState Value { get; set; }

        /// <summary>
        /// Implementations the NeleMode to AdaptiveStreamingVolumeStatus.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the operation.</returns>
        public static implicit operator NeleState(AdaptiveStreamingVolumeStatus value)
        {
            // This is a class, so this conversion and the other instance conversions throw
            // NullReferenceException when given null.
            return value.Value;
        }

        /// <summary>
        /// Implementations AdaptiveStreamingVolumeStatus to the NeleMode.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the operation.</returns>
        public static implicit operator AdaptiveStreamingVolumeStatus(NeleState value)
        {
            return new AdaptiveStreamingVolumeStatus {Value = value};
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="Taltalin.Core.Sound.AdaptiveStreamingVolumeStatus"/> to <see cref="System.String"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator string(AdaptiveStreamingVolumeStatus value)
        {
            // ToString relies on this conversion, so both return the enum name of Value.
            return value.Value.ToString();
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="Taltalin.Core.Sound.AdaptiveStreamingVolumeStatus"/> to <see cref="System.Boolean"/>.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator bool(AdaptiveStreamingVolumeStatus value)
        {
            // Only Enabled maps to true. Every other NeleState value maps to false.
            return value.Value == NeleState.Enabled;
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="System.Boolean"/> to <see cref="Taltalin.Core.Sound.AdaptiveStreamingVolumeStatus"/>.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator AdaptiveStreamingVolumeStatus(bool value)
        {
            // False maps to Disabled. A status converted to bool and back therefore loses any
            // state other than Enabled and Disabled.
            return new AdaptiveStreamingVolumeStatus {Value = value ? NeleState.Enabled : NeleState.Disabled};
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            return this;
        }
    }
}
