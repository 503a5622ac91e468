/*
 * Exposes the Java enum LoggingType, and its constants ERROR, INFO, VERBOSE and WARNING, as
 * managed static properties. Each property reads the Java static field again on every access and
 * wraps the constant it finds. ValueOf and Values call the enum's static Java methods. Any local
 * references they create are released or handed to wrappers. All of these lookups go through the
 * _members table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Belmerex.Sdk.Modules {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='LoggingType']"
	[global::Android.Runtime.Register ("com/belmerex/sdk/modules/LoggingType", DoNotGenerateAcw=true)]
	public sealed class LoggingType : global::Java.Lang.Enum {


		// Metadata.xml XPath field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='LoggingType']/field[@name='ERROR']"
		[Register ("ERROR")]
		public static global::Com.Belmerex.Sdk.Modules.LoggingType Error {
			// Each read calls into Java to fetch the static field, and the wrapper takes over the
			// returned local reference.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.LoggingType> (_members.StaticFields.GetObjectValue ("ERROR.Lcom/belmerex/sdk/modules/LoggingType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='LoggingType']/field[@name='INFO']"
		[Register ("INFO")]
		public static global::Com.Belmerex.Sdk.Modules.LoggingType Info {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.LoggingType> (_members.StaticFields.GetObjectValue ("INFO.Lcom/belmerex/sdk/modules/LoggingType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='LoggingType']/field[@name='VERBOSE']"
		[Register ("VERBOSE")]
		public static global::Com.Belmerex.Sdk.Modules.LoggingType Verbose {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.LoggingType> (_members.StaticFields.GetObjectValue ("VERBOSE.Lcom/belmerex/sdk/modules/LoggingType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='LoggingType']/field[@name='WARNING']"
		[Register ("WARNING")]
		public static global::Com.Belmerex.Sdk.Modules.LoggingType Warning {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.LoggingType> (_members.StaticFields.GetObjectValue ("WARNING.Lcom/belmerex/sdk/modules/LoggingType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The constructor is internal, so code outside this assembly cannot wrap a Java object as
		/// a new LoggingType.
		/// </summary>
		internal LoggingType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='LoggingType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/belmerex/sdk/modules/LoggingType;", "")]
		public static unsafe global::Com.Belmerex.Sdk.Modules.LoggingType ValueOf (string p0)
		{
			// The name becomes a Java string held as a local reference, which is released in the
			// finally block.
			var native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// In Java, an enum's valueOf needs the exact constant name, case included:
				// "WARNING" matches but "Warning" does not. An unknown name throws in Java, and
				// the error surfaces here as an exception.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/belmerex/sdk/modules/LoggingType;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.LoggingType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='LoggingType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/belmerex/sdk/modules/LoggingType;", "")]
		public static unsafe global::Com.Belmerex.Sdk.Modules.LoggingType[] Values ()
		{
			// values() returns a new Java array on each call. GetArray copies it into a managed
			// array of wrappers, in the Java declaration order, and takes over the array
			// reference.
			return (global::Com.Belmerex.Sdk.Modules.LoggingType[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/belmerex/sdk/modules/LoggingType;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Belmerex.Sdk.Modules.LoggingType));
		}

		/// <summary>
		/// Binds the Java enum class name to this type for all field and method lookups.
		/// </summary>
		internal static readonly JniPeerMembers _members =  new XAPeerMembers ("com/belmerex/sdk/modules/LoggingType", typeof (LoggingType));
	}
}
