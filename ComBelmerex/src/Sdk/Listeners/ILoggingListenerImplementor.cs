/*
 * Carries Java log entries to a managed event. LoggingEventArgs holds the logging type and message
 * as given, and the listener, created with a Java peer, raises Handler with its stored sender each
 * time Java calls LogEntry. Either argument may be null and is passed through unchanged.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Belmerex.Sdk.Listeners {
	public class LoggingEventArgs : global::System.EventArgs {

		public LoggingEventArgs (global::Com.Belmerex.Sdk.Modules.LoggingType? p0, string? p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		global::Com.Belmerex.Sdk.Modules.LoggingType? p0;
		public global::Com.Belmerex.Sdk.Modules.LoggingType? P0 {
			get { return p0; }
		}

		string? p1;
		public string? P1 {
			get { return p1; }
		}
	}
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='ILoggingListener']"
	[Register ("mono/com/belmerex/sdk/listeners/ILoggingListenerImplementor")]
	internal sealed class ILoggingListenerImplementor : Java.Lang.Object, global::Com.Belmerex.Sdk.Listeners.ILoggingListener {

		object sender;

		public System.EventHandler<LoggingEventArgs> Handler;

		public ILoggingListenerImplementor (object sender) : base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/belmerex/sdk/listeners/ILoggingListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		public void LogEntry (global::Com.Belmerex.Sdk.Modules.LoggingType? p0, string? p1)
		{
			// The local copy guards against Handler being cleared between the null check and the
			// call.
			var __h = Handler;
			if (__h != null)
				__h (sender, new global::Com.Belmerex.Sdk.Listeners.LoggingEventArgs (p0, p1));
		}

		internal static bool __IsEmpty (ILoggingListenerImplementor value)
		{
			// True when no handler is attached; the value itself must not be null.
			return value.Handler == null;
		}
	}
}
