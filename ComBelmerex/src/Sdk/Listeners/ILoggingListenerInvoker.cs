/*
 * Lets managed code call logEntry on an existing Java listener object, and lets Java call into a
 * managed implementation. The constructor checks the handle's Java type and keeps a global
 * reference to the object's class, which LogEntry uses to find and cache the method ID. n_LogEntry
 * converts raw JNI handles and forwards to LogEntry, and Dispose frees the class reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Belmerex.Sdk.Listeners {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='ILoggingListener']"
	[Register ("com/belmerex/sdk/listeners/ILoggingListener", DoNotGenerateAcw=true)]
	internal class ILoggingListenerInvoker : Java.Lang.Object, global::Com.Belmerex.Sdk.Listeners.ILoggingListener, IDisposable {

		/// <summary>
		/// Global reference to the wrapped object's runtime class, owned by this instance and
		/// released in Dispose; it is zero after disposal.
		/// </summary>
		IntPtr class_ref;

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public static global::Com.Belmerex.Sdk.Listeners.ILoggingListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.ILoggingListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// This runs before the base constructor adopts the handle, so a handle of the wrong
			// Java type is rejected with an InvalidCastException that names its actual class.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.belmerex.sdk.listeners.ILoggingListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing after the delete makes a second Dispose skip the release instead of deleting
			// the same global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ILoggingListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference is promoted to a global one so it survives past this call,
			// and then the local one is freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_logEntry_Lcom_belmerex_sdk_modules_LoggingType_Ljava_lang_String_;
		static Delegate GetLogEntry_Lcom_belmerex_sdk_modules_LoggingType_Ljava_lang_String_Handler ()
		{
			if (cb_logEntry_Lcom_belmerex_sdk_modules_LoggingType_Ljava_lang_String_ == null)
				cb_logEntry_Lcom_belmerex_sdk_modules_LoggingType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_LogEntry_Lcom_belmerex_sdk_modules_LoggingType_Ljava_lang_String_);
			return cb_logEntry_Lcom_belmerex_sdk_modules_LoggingType_Ljava_lang_String_;
		}

		static void n_LogEntry_Lcom_belmerex_sdk_modules_LoggingType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// This callback owns none of the handles, so DoNotTransfer leaves their references
			// with the caller.
			global::Com.Belmerex.Sdk.Listeners.ILoggingListener __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.ILoggingListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Modules.LoggingType? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.LoggingType> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.LogEntry (p0, p1);
		}

		IntPtr id_logEntry_Lcom_belmerex_sdk_modules_LoggingType_Ljava_lang_String_;
		public unsafe void LogEntry (global::Com.Belmerex.Sdk.Modules.LoggingType? p0, string? p1)
		{
			// The method ID is resolved once per instance against the object's own class and is
			// reused on later calls.
			if (id_logEntry_Lcom_belmerex_sdk_modules_LoggingType_Ljava_lang_String_ == IntPtr.Zero)
				id_logEntry_Lcom_belmerex_sdk_modules_LoggingType_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "logEntry", "(Lcom/belmerex/sdk/modules/LoggingType;Ljava/lang/String;)V");
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [2];
			// A null logging type is sent as a zero handle, which Java receives as null.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (native_p1);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_logEntry_Lcom_belmerex_sdk_modules_LoggingType_Ljava_lang_String_, __args);
			// Frees the Java string created for the message once the call has returned.
			JNIEnv.DeleteLocalRef (native_p1);
		}

		internal static readonly JniPeerMembers _members = new JniPeerMembers ("com/belmerex/sdk/listeners/ILoggingListener", typeof (ILoggingListenerInvoker));
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

	}
}
