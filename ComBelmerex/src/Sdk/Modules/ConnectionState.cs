/*
 * Exposes the Java connection-state enum to managed code and converts it to a C# enum. Each static
 * property fetches one Java constant by its field name and type signature and wraps it, while
 * ValueOf and Values call the Java enum's static methods. Every lookup goes through the shared
 * _members table, keyed by the Java class name. The ToEnum extension hands the wrapper to the
 * generic name-matching converter.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Belmerex.Sdk.Modules {
	public static class ConnectionStateEnumExtensions {

		public static global::Com.Belmerex.Sdk.Modules.ConnectionStateEnum ToEnum (this global::Com.Belmerex.Sdk.Modules.ConnectionState input)
		{
			// The result follows the constant's Java name, so ConnectionStateEnum needs a member
			// with the same letters once underscores are dropped; otherwise this returns the
			// enum's zero value.
			return input.ToEnum<global::Com.Belmerex.Sdk.Modules.ConnectionStateEnum> ();
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='ConnectionState']"
	[global::Android.Runtime.Register ("com/belmerex/sdk/modules/ConnectionState", DoNotGenerateAcw=true)]
	public sealed class ConnectionState : global::Java.Lang.Enum {

		// Metadata.xml XPath enum field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='ConnectionState']/field[@name='CONNECTED']"
		[Register ("CONNECTED")]
		public static global::Com.Belmerex.Sdk.Modules.ConnectionState Connected {
			get {
				// The id joins the Java field name with its type descriptor, and the static field
				// is looked up by that id.
				const string __id = "CONNECTED.Lcom/belmerex/sdk/modules/ConnectionState;";

				var __o = _members.StaticFields.GetObjectValue (__id);
				// TransferLocalRef hands the local reference from the field read to the wrapper,
				// so nothing is left to free here.
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.ConnectionState> (__o.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath enum field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='ConnectionState']/field[@name='CONNECTING']"
		[Register ("CONNECTING")]
		public static global::Com.Belmerex.Sdk.Modules.ConnectionState Connecting {
			get {
				const string __id = "CONNECTING.Lcom/belmerex/sdk/modules/ConnectionState;";

				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.ConnectionState> (__o.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath enum field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='ConnectionState']/field[@name='DISCONNECTED']"
		[Register ("DISCONNECTED")]
		public static global::Com.Belmerex.Sdk.Modules.ConnectionState Disconnected {
			get {
				const string __id = "DISCONNECTED.Lcom/belmerex/sdk/modules/ConnectionState;";

				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.ConnectionState> (__o.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath enum field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='ConnectionState']/field[@name='DISCONNECTING']"
		[Register ("DISCONNECTING")]
		public static global::Com.Belmerex.Sdk.Modules.ConnectionState Disconnecting {
			get {
				const string __id = "DISCONNECTING.Lcom/belmerex/sdk/modules/ConnectionState;";

				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.ConnectionState> (__o.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath enum field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='ConnectionState']/field[@name='UNKNOWN']"
		[Register ("UNKNOWN")]
		public static global::Com.Belmerex.Sdk.Modules.ConnectionState Unknown {
			get {
				const string __id = "UNKNOWN.Lcom/belmerex/sdk/modules/ConnectionState;";

				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.ConnectionState> (__o.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='ConnectionState']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/belmerex/sdk/modules/ConnectionState;", "")]
		public static unsafe global::Com.Belmerex.Sdk.Modules.ConnectionState ValueOf (string? p0)
		{
			// The managed string becomes a Java string local reference, and the finally block
			// frees it whether or not valueOf succeeds.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// A name that matches no constant makes the Java valueOf throw, and the failure
				// surfaces here as an exception.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/belmerex/sdk/modules/ConnectionState;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.ConnectionState> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='ConnectionState']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/belmerex/sdk/modules/ConnectionState;", "")]
		public static unsafe global::Com.Belmerex.Sdk.Modules.ConnectionState[]? Values ()
		{
			// The returned Java array is converted into a managed array of wrappers, and its local
			// reference is taken over during the conversion.
			return (global::Com.Belmerex.Sdk.Modules.ConnectionState[]?) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/belmerex/sdk/modules/ConnectionState;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (ConnectionState));
		}

		/// <summary>
		/// Single lookup table for this Java class; every field and method access above resolves
		/// through it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/belmerex/sdk/modules/ConnectionState", typeof (ConnectionState));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Handle of the Java class, taken from the same peer type as the member table.
		/// </summary>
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
		/// This is the only constructor, and it is internal and takes an existing Java reference,
		/// so instances come from wrapping Java objects rather than from new.
		/// </summary>
		internal ConnectionState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
