/*
 * Exception type that pairs its own message with an inner exception.
 */
using System;

namespace CloudTelriria.Helper
{
    public class CloudException : Exception
    {
        public CloudException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
