using System;
using Android.Runtime;

namespace Com.Belmerex.Sdk.Listeners
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='ILoggingListener']"
	[Register("com/belmerex/sdk/listeners/ILoggingListener", "", "Com.Belmerex.Sdk.Listeners.ILoggingListenerInvoker")]
	public interface ILoggingListener : IDisposable, IJavaObject
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='ILoggingListener']/method[@name='logEntry' and count(parameter)=2 and parameter[1][@type='com.belmerex.sdk.modules.LoggingType'] and parameter[2][@type='java.lang.String']]"
		[Register("logEntry", "(Lcom/belmerex/sdk/modules/LoggingType;Ljava/lang/String;)V", "GetLogEntry_Lcom_belmerex_sdk_modules_LoggingType_Ljava_lang_String_Handler:Com.Belmerex.Sdk.Listeners.ILoggingListenerInvoker, Belmerex.Binding.Android")]
		void LogEntry (Com.Belmerex.Sdk.Modules.LoggingType p0, string p1);
	}
}
