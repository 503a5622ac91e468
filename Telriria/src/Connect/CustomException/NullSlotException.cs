using System;

namespace Telriria.Connect.CustomException
{
    /// <summary>
    /// Thrown when the store answers the free-slots request with no slots at all, which means the
    /// store takes no online bookings.
    /// </summary>
    public class NullSlotException : Exception
    {
        public NullSlotException(string message) : base(message)
        {
        }
    }
}
