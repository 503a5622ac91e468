namespace Common
{
    /// <summary>
    /// Thrown when an operation is asked of an object whose current state does not allow it.
    /// </summary>
    public class InvalidStateException : CommonException
    {
        public InvalidStateException()
        {
        }

        public InvalidStateException(string message)
            : base(message)
        {
        }
    }
}
