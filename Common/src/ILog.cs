/*
 * Declares tag-and-message logging at debug, warning and error level; implementers also receive
 * manager lifecycle callbacks.
 */
namespace Common
{
    /// <summary>
    /// Remote logging interface.
    /// </summary>
    public interface ILog : IManager
    {
        void Debug(string tag, string message);

        void Warning(string tag, string message);

        void Error(string tag, string message);

        void Error(string tag, string message, string error);
    }
}
