using System;

namespace Taltalin.Core.Sound
{
    /// <summary>
    /// Class SoundControlValue.
    /// </summary>
    public struct SoundControlValue
    {
        /// <summary>
        /// The minimum value
        /// </summary>
        public const int MinValue = 0;

        /// <summary>
        /// The maximum value
        /// </summary>
        public const int MaxValue = 15;

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public byte Value { get; set; }

        /// <summary>
        /// Performs an implicit conversion from <see cref="SoundControlValue"/> to <see cref="System.Int32"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator int(SoundControlValue value)
        {
            return value.Value;
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="SoundControlValue"/> to <see cref="System.Byte"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator byte(SoundControlValue value)
        {
            return value.Value;
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="System.Byte"/> to <see cref="SoundControlValue"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator SoundControlValue(byte value)
        {
            // A byte is stored unchecked, so values above MaxValue (15) are accepted.
            return new SoundControlValue {Value = value};
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="System.Int32"/> to <see cref="SoundControlValue"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        /// <exception cref="System.OverflowException">
        /// param value is out of valid range
        /// </exception>
        public static implicit operator SoundControlValue(int value)
        {
            // Convert.ToByte throws OverflowException only outside 0..255. For example, 16 is
            // accepted, while -1 and 256 throw.
            var byteValue = Convert.ToByte(value);
            return new SoundControlValue {Value = byteValue};
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="SoundControlValue"/> to <see cref="System.String"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator string(SoundControlValue value)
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
