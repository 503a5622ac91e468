namespace Taltalin.Core.Sound
{
    #region

    #endregion
    /// <summary>
    /// Class MuteStatus.
    /// </summary>
    public struct MuteStatus
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public MuteValue Value { get; set; }

        /// <summary>
        /// Performs an implicit conversion from MuteStatus to MuteValue.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator MuteValue(MuteStatus value)
        {
            return value.Value;
        }

        /// <summary>
        /// Performs an implicit conversion fromMuteValue to MuteStatus.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator MuteStatus(MuteValue value)
        {
            return new MuteStatus {Value = value};
        }

        /// <summary>
        /// Performs an implicit conversion from MuteStatus to String.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator string(MuteStatus value)
        {
            return value.Value.ToString();
        }

        /// <summary>
        /// Performs an implicit conversion from MuteStatus to Bool.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator bool(MuteStatus value)
        {
            // True means muted: only MuteValue.Mute converts to true.
            return value.Value == MuteValue.Mute;
        }

        /// <summary>
        /// Performs an implicit conversion from Bool to MuteStatus.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator MuteStatus(bool value)
        {
            // False maps to Unmute, so any other MuteValue is lost in a round trip through bool.
            return new MuteStatus {Value = value ? MuteValue.Mute : MuteValue.Unmute};
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // This returns the enum name of Value through the implicit string conversion.
            return this;
        }

        /// <summary>
        /// Performs an explicit conversion from <see cref="Taltalin.Core.Sound.MuteStatus"/> to <see cref="System.Byte"/>.
        /// </summary>
        /// <param name="value">The value to be Converted</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        public static explicit operator byte(MuteStatus value)
        {
            // The cast is explicit because it exposes the enum's numeric value, which the shown
            // code does not range-check.
            return (byte) value.Value;
        }
    }
}
