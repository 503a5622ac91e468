/*
 * SdkLog extension methods take any object as the tag, plus either a message string or an object.
 * The caller's member name and line are filled in at the call site by C#'s caller-info attributes.
 * A string argument selects the first overload. As written, both bodies are empty, so a call has
 * no effect.
 */
namespace SdkManager
{
    using System.Runtime.CompilerServices;

    internal static class LogUtils
    {
        internal static void SdkLog(this object tag,
            string message = "",
            [CallerMemberName] string memberName = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
        }

        internal static void SdkLog(this object tag,
            object obj = null,
            [CallerMemberName] string memberName = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
        }
    }
}
