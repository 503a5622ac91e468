/*
 * Wraps the Java scanning-state enum. Started and Stopped are read from Java static fields,
 * ValueOf and Values are forwarded to the Java enum's static methods, and
 * ScanningStateEnumExtensions.ToEnum converts a wrapper to ScanningStateEnum. All Java access
 * shares the static _members table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Belmerex.Sdk.Modules {
	public static class ScanningStateEnumExtensions {

		public static global::Com.Belmerex.Sdk.Modules.ScanningStateEnum ToEnum (this global::Com.Belmerex.Sdk.Modules.ScanningState input)
		{
			// The Java name decides the result: STOPPED would map to a member spelled Stopped in
			// any case, and a name with no such member yields the zero value.
			return input.ToEnum<global::Com.Belmerex.Sdk.Modules.ScanningStateEnum> ();
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='ScanningState']"
	[global::Android.Runtime.Register ("com/belmerex/sdk/modules/ScanningState", DoNotGenerateAcw=true)]
	public sealed class ScanningState : global::Java.Lang.Enum {

		// Metadata.xml XPath enum field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='ScanningState']/field[@name='STARTED']"
		[Register ("STARTED")]
		public static global::Com.Belmerex.Sdk.Modules.ScanningState Started {
			get {
				// The id pairs the field name with its descriptor, and both must match the Java
				// class for the read to succeed.
				const string __id = "STARTED.Lcom/belmerex/sdk/modules/ScanningState;";

				var __o = _members.StaticFields.GetObjectValue (__id);
				// The local reference from the field read is handed to the wrapper rather than
				// freed here.
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.ScanningState> (__o.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath enum field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='ScanningState']/field[@name='STOPPED']"
		[Register ("STOPPED")]
		public static global::Com.Belmerex.Sdk.Modules.ScanningState Stopped {
			get {
				const string __id = "STOPPED.Lcom/belmerex/sdk/modules/ScanningState;";

				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.ScanningState> (__o.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='ScanningState']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/belmerex/sdk/modules/ScanningState;", "")]
		public static unsafe global::Com.Belmerex.Sdk.Modules.ScanningState ValueOf (string? p0)
		{
			// This is created outside the try so the finally block can always delete it, even if
			// valueOf throws for an unknown name.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/belmerex/sdk/modules/ScanningState;", __args);
				// The returned local reference passes to the wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.ScanningState> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='ScanningState']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/belmerex/sdk/modules/ScanningState;", "")]
		public static unsafe global::Com.Belmerex.Sdk.Modules.ScanningState[]? Values ()
		{
			// The Java array's local reference is consumed while its elements are copied into a
			// managed array.
			return (global::Com.Belmerex.Sdk.Modules.ScanningState[]?) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/belmerex/sdk/modules/ScanningState;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (ScanningState));
		}

		/// <summary>
		/// Built once per type; every constant, method and class handle lookup here resolves
		/// through it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/belmerex/sdk/modules/ScanningState", typeof (ScanningState));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// This is the only constructor, and it adopts an existing Java reference, so code outside
		/// this assembly never creates wrappers with new.
		/// </summary>
		internal ScanningState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
