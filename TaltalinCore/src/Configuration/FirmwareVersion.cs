namespace Taltalin.Core.Configuration
{
    /// <summary>
    /// Wraps the firmware version string so it converts both ways.
    /// </summary>
    public class FirmwareVersion
    {
        #region Fields

        public string Version { get; set; }

        #endregion

        #region ConversionOperators

        /// <summary>
        /// Implicit conversion from a string
        /// </summary>
        /// <param name="value">string to convert from </param>
        public static implicit operator FirmwareVersion(string value)
        {
            return new FirmwareVersion() { Version = value };
        }

        /// <summary>
        /// Implicit conversion to a string
        /// </summary>
        /// <param name="version">FirmwareVersion to convert to </param>
        public static implicit operator string(FirmwareVersion version)
        {
            // A null FirmwareVersion throws NullReferenceException here.
            return version.Version;
        }

        public override string ToString()
        {
            // Uses the implicit string conversion and returns Version unchanged, which may be
            // null.
            return this;
        }

        #endregion
    }
}
