/*
 * Wraps the Java enum class com/norlebex/mobilesdk/chiavenna/HdConnectionState, whose Java
 * constants are DISCONNECTED, CONNECTING and CONNECTED, exposed here as the PascalCase properties
 * Disconnected, Connecting and Connected. Each getter, ValueOf and Values goes through the shared
 * _members table and takes over the local reference JNI returns. The C# property names and the
 * Java names differ only in case, so strings passed to Java must use the upper-case form.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Norlebex.Mobilesdk.Menaggio {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='HdConnectionState']"
	[global::Android.Runtime.Register ("com/norlebex/mobilesdk/chiavenna/HdConnectionState", DoNotGenerateAcw=true)]
	public sealed class HdConnectionState : global::Java.Lang.Enum {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='HdConnectionState']/field[@name='DISCONNECTED']"
		[Register ("DISCONNECTED")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.HdConnectionState Disconnected {
			// The key uses the Java field name DISCONNECTED, not the C# property name. Each access
			// reads the static field again over JNI and wraps the result.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HdConnectionState> (_members.StaticFields.GetObjectValue ("DISCONNECTED.Lcom/norlebex/mobilesdk/chiavenna/HdConnectionState;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='HdConnectionState']/field[@name='CONNECTING']"
		[Register ("CONNECTING")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.HdConnectionState Connecting {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HdConnectionState> (_members.StaticFields.GetObjectValue ("CONNECTING.Lcom/norlebex/mobilesdk/chiavenna/HdConnectionState;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='HdConnectionState']/field[@name='CONNECTED']"
		[Register ("CONNECTED")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.HdConnectionState Connected {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HdConnectionState> (_members.StaticFields.GetObjectValue ("CONNECTED.Lcom/norlebex/mobilesdk/chiavenna/HdConnectionState;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the Java class handle from _members so the runtime can compare it with an
		/// instance's actual class when it chooses how to dispatch.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// GetObject uses this to wrap an HdConnectionState reference. The transfer flag says
		/// whether the wrapper now owns the handle.
		/// </summary>
		internal HdConnectionState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='HdConnectionState']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/norlebex/mobilesdk/chiavenna/HdConnectionState;", "")]
		public static unsafe global::Com.Norlebex.Mobilesdk.Menaggio.HdConnectionState ValueOf (string name)
		{
			// This method owns the local reference to the new Java string and frees it in the
			// finally block, whether or not valueOf succeeds.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				// Java compares names exactly. ValueOf("CONNECTED") returns the same constant as
				// the Connected property, but ValueOf("Connected") matches no Java constant and
				// throws IllegalArgumentException.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/norlebex/mobilesdk/chiavenna/HdConnectionState;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HdConnectionState> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='HdConnectionState']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/norlebex/mobilesdk/chiavenna/HdConnectionState;", "")]
		public static unsafe global::Com.Norlebex.Mobilesdk.Menaggio.HdConnectionState[] Values ()
		{
			// values() has no parameters, hence the null argument pointer. The resulting array
			// follows Java declaration order and is newly built on each call.
			return (global::Com.Norlebex.Mobilesdk.Menaggio.HdConnectionState[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/norlebex/mobilesdk/chiavenna/HdConnectionState;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Norlebex.Mobilesdk.Menaggio.HdConnectionState));
		}

		/// <summary>
		/// The Register attribute and every key above must name this same class path.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/norlebex/mobilesdk/chiavenna/HdConnectionState", typeof (HdConnectionState));
	}
}
