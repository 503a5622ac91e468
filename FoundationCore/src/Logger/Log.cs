using System;
using System.IO;

namespace Foundation.Core.BusinessLayer.Logger
{
    /// <summary>
    /// The application log. Every entry goes to the output of the current Instance; with no
    /// Instance set, entries are dropped.
    /// </summary>
    public class Log
    {
        private static readonly object LockObject = new object();

        public Log(TextWriter output)
        {
            Output = output;
        }

        public static Log Instance { get; set; }

        public TextWriter Output { get; }

        public static void Message(string message)
        {
            Write("MESSAGE", message);
        }

        public static void Warning(string message)
        {
            Write("WARNING", message);
        }

        public static void Error(string message)
        {
            Write("ERROR", message);
        }

        public static void Exception(Exception exception)
        {
            Write("EXCEPTION", exception?.ToString());
        }

        /// <summary>
        /// Entries that test automation reads back, e.g. "ARC ..." for each acoustic command.
        /// </summary>
        public static void TestAutomation(string message)
        {
            Write("TESTAUTOMATION", message);
        }

        private static void Write(string level, string message)
        {
            var output = Instance?.Output;
            if (output == null)
            {
                return;
            }

            lock (LockObject)
            {
                output.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} {message}");
                output.Flush();
            }
        }
    }
}
