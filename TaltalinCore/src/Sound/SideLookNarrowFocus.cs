using Taltalin.Core.SpatialConfigurator;

namespace Taltalin.Core.Sound
{
    /// <summary>
    /// Class SideLookNarrowFocus.
    /// </summary>
    public struct SideLookNarrowFocus
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public Core.SpatialConfigurator.SideLookNarrowFocus Value { get; set; }

        /// <summary>
        /// Performs an implicit conversion fromSideLookNarrowFocus to SideLookNarrowFocus.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator Core.SpatialConfigurator.SideLookNarrowFocus(SideLookNarrowFocus value)
        {
            return value.Value;
        }

        /// <summary>
        /// Performs an implicit conversion from SideLookNarrowFocus to Int.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator int(SideLookNarrowFocus value)
        {
            // This yields the underlying enum number. A default struct gives the enum's zero
            // value, which is 0.
            return (int) value.Value;
        }

        /// <summary>
        /// Performs an implicit conversion from SideLookNarrowFocus to SideLookNarrowFocus.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator SideLookNarrowFocus(Core.SpatialConfigurator.SideLookNarrowFocus value)
        {
            return new SideLookNarrowFocus {Value = value};
        }

        /// <summary>
        /// Performs an implicit conversion from SideLookNarrowFocus to String.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator string(SideLookNarrowFocus value)
        {
            return value.Value.ToString();
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // This returns the enum name through the implicit string conversion, not the number.
            return this;
        }

        /// <summary>
        /// Determines whether [is equal all values] [the specified slnf1].
        /// </summary>
        /// <param name="slnf1">The slnf1.</param>
        /// <param name="slnf2">The slnf2.</param>
        /// <returns><c>true</c> if [is equal all values] [the specified slnf1]; otherwise, <c>false</c>.</returns>
        public static bool operator ==(SideLookNarrowFocus slnf1, SideLookNarrowFocus slnf2)
        {
            // Equality compares only Value. Equals and GetHashCode are not overridden, so
            // collections use the default struct equality.
            return slnf1.Value == slnf2.Value;
        }

        /// <summary>
        /// Determines whether [has any changes] [the specified slnf1].
        /// </summary>
        /// <param name="slnf1">The slnf1.</param>
        /// <param name="slnf2">The slnf2.</param>
        /// <returns><c>true</c> if [has any changes] [the specified slnf1]; otherwise, <c>false</c>.</returns>
        public static bool operator !=(SideLookNarrowFocus slnf1, SideLookNarrowFocus slnf2)
        {
            return !(slnf1 == slnf2);
        }
    }
}
