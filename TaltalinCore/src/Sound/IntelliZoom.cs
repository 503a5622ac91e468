using Taltalin.Core.SpatialConfigurator;

namespace Taltalin.Core.Sound
{
    /// <summary>
    /// Class IntelliZoom.
    /// </summary> 
    public struct IntelliZoom
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public Core.SpatialConfigurator.IntelliZoom Value { get; set; }

        /// <summary>
        /// Performs an implicit conversion fromIntelliZoom to IntelliZoom.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator Core.SpatialConfigurator.IntelliZoom(IntelliZoom value)
        {
            return value.Value;
        }

        /// <summary>
        /// Performs an implicit conversion from IntelliZoom to Int.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator int(IntelliZoom value)
        {
            // This yields the underlying enum number. A default struct gives the enum's zero
            // value, which is 0.
            return (int) value.Value;
        }

        /// <summary>
        /// Performs an implicit conversion from IntelliZoom to IntelliZoom.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator IntelliZoom(Core.SpatialConfigurator.IntelliZoom value)
        {
            return new IntelliZoom {Value = value};
        }

        /// <summary>
        /// Performs an implicit conversion from IntelliZoom to String.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator string(IntelliZoom value)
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
        /// Determines whether [is equal all values] [the specified iZoom1].
        /// </summary>
        /// <param name="iZoom1">The iZoom1.</param>
        /// <param name="iZoom2">The iZoom2.</param>
        /// <returns><c>true</c> if [is equal all values] [the specified iZoom1]; otherwise, <c>false</c>.</returns>
        public static bool operator ==(IntelliZoom iZoom1, IntelliZoom iZoom2)
        {
            // Equality compares only Value. Equals and GetHashCode are not overridden, so
            // collections use the default struct equality instead of this operator.
            return iZoom1.Value == iZoom2.Value;
        }

        /// <summary>
        /// Determines whether [has any changes] [the specified iZoom1].
        /// </summary>
        /// <param name="iZoom1">The iZoom1.</param>
        /// <param name="iZoom2">The iZoom2.</param>
        /// <returns><c>true</c> if [has any changes] [the specified iZoom1]; otherwise, <c>false</c>.</returns>
        public static bool operator !=(IntelliZoom iZoom1, IntelliZoom iZoom2)
        {
            return !(iZoom1 == iZoom2);
        }
    }
}
