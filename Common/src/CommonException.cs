using System;

namespace Common
{
    /// <summary>
    /// Base of the exceptions the app's own libraries throw.
    /// </summary>
    public class CommonException : Exception
    {
        public CommonException()
        {
        }

        public CommonException(string message)
            : base(message)
        {
        }

        public CommonException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
