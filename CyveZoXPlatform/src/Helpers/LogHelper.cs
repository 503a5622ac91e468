using System;
using System.Diagnostics;

namespace CyveZo.XPlatform.Helpers
{
    /// <summary>
    /// Writes the cloud library's messages to the debug trace.
    /// </summary>
    public static class LogHelper
    {
        public static void Log(string message)
        {
            Debug.WriteLine("[CloudAgent] " + message);
        }

        public static void Error(Exception exception)
        {
            Debug.WriteLine("[CloudAgent] Error: " + exception);
        }
    }
}
