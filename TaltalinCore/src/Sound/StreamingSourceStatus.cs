namespace Taltalin.Core.Sound
{
    #region

    #endregion
    /// <summary>
    /// Class StreamingSourceStatus.
    /// </summary>
    public struct StreamingSourceStatus
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public StreamingSourceAvailability Value { get; set; }

        /// <summary>
        /// Implementations the StreamingSourceAvailability to the StreamingSourceStatus.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the operation.</returns>
        public static implicit operator StreamingSourceAvailability(StreamingSourceStatus value)
        {
            return value.Value;
        }

        /// <summary>
        /// Implementations the StreamingSourceStatus to the StreamingSourceAvailability.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the operation.</returns>
        public static implicit operator StreamingSourceStatus(StreamingSourceAvailability value)
        {
            return new StreamingSourceStatus {Value = value};
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="System.Boolean"/> to <see cref="Taltalin.Core.Sound.StreamingSourceStatus"/>.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator StreamingSourceStatus(bool value)
        {
            // False maps to Unavailable. Only Available converts back to true, so other
            // availability values are lost in a round trip.
            return new StreamingSourceStatus
            {
                Value = value ? StreamingSourceAvailability.Available : StreamingSourceAvailability.Unavailable
            };
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="Taltalin.Core.Sound.StreamingSourceStatus"/> to <see cref="System.Boolean"/>.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator bool(StreamingSourceStatus value)
        {
            return value.Value == StreamingSourceAvailability.Available;
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="Taltalin.Core.Sound.StreamingSourceStatus"/> to <see cref="System.String"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator string(StreamingSourceStatus value)
        {
            return value.Value.ToString();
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
    }
}
