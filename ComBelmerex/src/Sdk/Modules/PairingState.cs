/*
 * Exposes the Java enum PairingState, and its constants PAIRED, PAIRING and PAIRING_ERROR, as
 * managed static properties. Each property reads its Java static field on every access through
 * _members. ValueOf looks a constant up by name, and Values returns the full set.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Belmerex.Sdk.Modules {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='PairingState']"
	[global::Android.Runtime.Register ("com/belmerex/sdk/modules/PairingState", DoNotGenerateAcw=true)]
	public sealed class PairingState : global::Java.Lang.Enum {


		// Metadata.xml XPath field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='PairingState']/field[@name='PAIRED']"
		[Register ("PAIRED")]
		public static global::Com.Belmerex.Sdk.Modules.PairingState Paired {
			get {
				// A new lookup through JNI on every read; the wrapper takes over the local
				// reference to the constant.
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.PairingState> (_members.StaticFields.GetObjectValue ("PAIRED.Lcom/belmerex/sdk/modules/PairingState;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='PairingState']/field[@name='PAIRING']"
		[Register ("PAIRING")]
		public static global::Com.Belmerex.Sdk.Modules.PairingState Pairing {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.PairingState> (_members.StaticFields.GetObjectValue ("PAIRING.Lcom/belmerex/sdk/modules/PairingState;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='PairingState']/field[@name='PAIRING_ERROR']"
		[Register ("PAIRING_ERROR")]
		public static global::Com.Belmerex.Sdk.Modules.PairingState PairingError {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.PairingState> (_members.StaticFields.GetObjectValue ("PAIRING_ERROR.Lcom/belmerex/sdk/modules/PairingState;").Handle, JniHandleOwnership.TransferLocalRef);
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
		/// Internal wrapping constructor, used when the runtime turns a Java reference into a
		/// PairingState.
		/// </summary>
		internal PairingState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='PairingState']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/belmerex/sdk/modules/PairingState;", "")]
		public static unsafe global::Com.Belmerex.Sdk.Modules.PairingState ValueOf (string p0)
		{
			// The temporary Java string for p0 is deleted in the finally block whether or not the
			// lookup succeeds.
			var native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Only an exact constant name such as "PAIRING_ERROR" is accepted. Any other name
				// throws in Java, and the error surfaces here.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/belmerex/sdk/modules/PairingState;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.PairingState> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='PairingState']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/belmerex/sdk/modules/PairingState;", "")]
		public static unsafe global::Com.Belmerex.Sdk.Modules.PairingState[] Values ()
		{
			// GetArray converts the new Java array into managed wrappers and takes over its
			// reference.
			return (global::Com.Belmerex.Sdk.Modules.PairingState[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/belmerex/sdk/modules/PairingState;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Belmerex.Sdk.Modules.PairingState));
		}

		/// <summary>
		/// Ties the Java enum class name to this managed type for the static field and method calls
		/// above.
		/// </summary>
		internal static readonly JniPeerMembers _members =  new XAPeerMembers ("com/belmerex/sdk/modules/PairingState", typeof (PairingState));
	}
}
