/*
 * Two exception types, each with the three usual constructors and no added data. Because they are
 * distinct types, callers can catch discovery errors and discovery termination separately.
 */
using System;

namespace Model
{
    public class DiscoverNewHearingSystemException : Exception
    {
        public DiscoverNewHearingSystemException()
        {
        }

        public DiscoverNewHearingSystemException(string message)
            : base(message)
        {
        }

        public DiscoverNewHearingSystemException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public class TerminateDiscoveryException : Exception
    {
        public TerminateDiscoveryException()
        {
        }

        public TerminateDiscoveryException(string message)
            : base(message)
        {
        }

        public TerminateDiscoveryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
