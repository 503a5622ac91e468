/*
 * Extension methods that let any object log with a prefix made of its runtime type name, the
 * calling member and the caller's line, written to standard output or standard error and also to
 * Crashlytics.
 */
using System;
using System.Runtime.CompilerServices;

namespace Telriria.Helpers
{
    public static class LoggerExtensions
    {
        public static void Log(this object tag, string message = "", [CallerMemberName] string memberName = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            // A null tag gives an empty type name, e.g. "[.Start:12] hi".
            var logString = String.Format("[{0}.{1}:{2}] {3}", tag?.GetType().Name, memberName, sourceLineNumber, message);
            Console.WriteLine(logString);
            FirebaseLogger.Log(logString);
        }

        public static void Error(this object tag, string message, [CallerMemberName] string memberName = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            var logString = String.Format("[{0}.{1}:{2}] {3}", tag?.GetType().Name, memberName, sourceLineNumber, message);
            Console.Error.WriteLine(logString);
            FirebaseLogger.Log(logString);
        }
    }
}
