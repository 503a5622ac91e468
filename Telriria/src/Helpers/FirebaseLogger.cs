/*
 * Forwards a message to the Crashlytics log with each line break (CRLF, lone CR or LF) replaced by
 * a visible marker, and prints any exception from that call to the console instead of throwing.
 */
using System;
using Crashlytics;
using System.Text.RegularExpressions;

namespace Telriria.Helpers
{
    public static class FirebaseLogger
    {
        public static void Log(string logMessage)
        {
            try
            {
                var log = Regex.Replace(logMessage, @"\r\n?|\n", " ↵ ");
                Crashlytics.Crashlytics.Log(log);
            }
            catch (Exception e)
            {
                Console.WriteLine($"[FirebaseLogger] Error while logging on Firebase: {e}");
            }
        }
    }
}
