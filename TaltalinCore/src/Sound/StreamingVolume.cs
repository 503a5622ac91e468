using System;

namespace Taltalin.Core.Sound
{
    /// <summary>
    /// Class StreamingVolume.
    /// </summary>
    public struct StreamingVolume
    {
        /// <summary>
        /// The minimum value
        /// </summary>
        public const int MinValue = 0;

        /// <summary>
        /// The maximum value
        /// </summary>
        public const int MaxValue = 19;

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public byte Value { get; set; }

        /// <summary>
        /// Performs an implicit conversion from <see cref="StreamingVolume"/> to <see cref="System.Int32"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator int(StreamingVolume value)
        {
            return value.Value;
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="StreamingVolume"/> to <see cref="System.Byte"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator byte(StreamingVolume value)
        {
            return value.Value;
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="System.Byte"/> to <see cref="StreamingVolume"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator StreamingVolume(byte value)
        {
            // A byte is stored unchecked, so values above MaxValue (19) such as 200 are accepted.
            return new StreamingVolume {Value = value};
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="System.Int32"/> to <see cref="StreamingVolume"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        /// <exception cref="System.OverflowException">param value is out of valid range</exception>
        public static implicit operator StreamingVolume(int value)
        {
            // Convert.ToByte throws OverflowException outside 0..255, not outside
            // MinValue..MaxValue. For example, 20 is accepted and 256 throws.
            var byteValue = Convert.ToByte(value);
            return new StreamingVolume {Value = byteValue};
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="StreamingVolume"/> to <see cref="System.String"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator string(StreamingVolume value)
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
