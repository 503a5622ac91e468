namespace Taltalin.Core.Sound
{
    #region

    #endregion
    /// <summary>
    /// Class StreamingSource.
    /// </summary>
    internal struct StreamingSource
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// Performs an implicit conversion from <see cref="StreamingSource"/> to <see cref="System.Int32"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator int(StreamingSource value)
        {
            // These int conversions are lossless both ways. Any int, including a negative one, is
            // accepted with no range check.
            return value.Value;
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="System.Int32"/> to <see cref="StreamingSource"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator StreamingSource(int value)
        {
            return new StreamingSource {Value = value};
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="StreamingSource"/> to <see cref="System.String"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator string(StreamingSource value)
        {
            return value.Value.ToString();
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // This returns the decimal text of Value through the implicit string conversion.
            return this;
        }
    }
}
