/*
 * Exception type that carries only a message and no extra state.
 */
using System;
namespace Telriria.Helpers
{
    public class UsageNotSupportedException : Exception
    {
        public UsageNotSupportedException(string message) : base(message)
        {

        }
    }
}
