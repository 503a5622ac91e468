/*
 * Receives log entries from the Belmerex SDK as a Java listener and forwards them to the SDK log.
 */
using Android.Runtime;
using Com.Belmerex.Sdk.Listeners;
using Com.Belmerex.Sdk.Modules;
using SdkManager;

namespace Belmerex.Sdk
{
    public class BelmerexLogger : Java.Lang.Object, ILoggingListener
    {
        public void LogEntry(LoggingType type, string message)
        {
            // Verbose and Info entries are dropped; every other level is logged with its type
            // name.
            if (type == LoggingType.Verbose || type == LoggingType.Info)
            {
                return;
            }

            SdkManager.LogUtils.SdkLog(this, "LogType: " + type.Name() + "\tmessage: " + message);
        }
    }
}
