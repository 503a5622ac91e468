using System;

namespace UsageStatistics.Models
{
    /// <inheritdoc />
    public class UnusableDataPointException : Exception
    {
        /// <inheritdoc />
        public UnusableDataPointException(string message) : base(message)
        {
        }
    }
}
