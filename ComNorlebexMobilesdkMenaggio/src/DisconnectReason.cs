/*
 * Wraps the Java enum class com/norlebex/mobilesdk/chiavenna/DisconnectReason with
 * RemoteTerminated, LocalTerminated and Overruled as static getters, plus ValueOf and Values.
 * Every member goes through the single _members table built from the Java class path. Values come
 * back from JNI as local references that the wrappers take over, so no member here frees a
 * returned reference itself.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Norlebex.Mobilesdk.Menaggio {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='DisconnectReason']"
	[global::Android.Runtime.Register ("com/norlebex/mobilesdk/chiavenna/DisconnectReason", DoNotGenerateAcw=true)]
	public sealed class DisconnectReason : global::Java.Lang.Enum {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='DisconnectReason']/field[@name='RemoteTerminated']"
		[Register ("RemoteTerminated")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.DisconnectReason RemoteTerminated {
			// This is not a stored value. Each get asks Java for the static field named before the
			// dot, with the JNI type signature after it, and wraps the result. A key that does not
			// match the Java field fails at runtime.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.DisconnectReason> (_members.StaticFields.GetObjectValue ("RemoteTerminated.Lcom/norlebex/mobilesdk/chiavenna/DisconnectReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='DisconnectReason']/field[@name='LocalTerminated']"
		[Register ("LocalTerminated")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.DisconnectReason LocalTerminated {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.DisconnectReason> (_members.StaticFields.GetObjectValue ("LocalTerminated.Lcom/norlebex/mobilesdk/chiavenna/DisconnectReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='DisconnectReason']/field[@name='Overruled']"
		[Register ("Overruled")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.DisconnectReason Overruled {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.DisconnectReason> (_members.StaticFields.GetObjectValue ("Overruled.Lcom/norlebex/mobilesdk/chiavenna/DisconnectReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// This jclass handle belongs to _members, which keeps it for the life of the type, so code
		/// using class_ref must not delete it.
		/// </summary>
		internal static IntPtr class_ref {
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
		/// Reached through GetObject when a Java DisconnectReason reference needs a managed
		/// wrapper. The transfer argument says who releases the handle.
		/// </summary>
		internal DisconnectReason (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='DisconnectReason']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/norlebex/mobilesdk/chiavenna/DisconnectReason;", "")]
		public static unsafe global::Com.Norlebex.Mobilesdk.Menaggio.DisconnectReason ValueOf (string name)
		{
			// This Java string copy of the name is a local reference that only this method frees,
			// in the finally block, so the reference does not leak when the call throws.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				// The lookup is by the Java constant name with exact case. ValueOf("Overruled")
				// returns the same constant as the Overruled property, while ValueOf("overruled")
				// matches nothing and Java throws IllegalArgumentException.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/norlebex/mobilesdk/chiavenna/DisconnectReason;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.DisconnectReason> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='DisconnectReason']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/norlebex/mobilesdk/chiavenna/DisconnectReason;", "")]
		public static unsafe global::Com.Norlebex.Mobilesdk.Menaggio.DisconnectReason[] Values ()
		{
			// A null argument pointer suits the parameterless values(). The result is a new
			// managed array each call, ordered as the constants are declared in Java.
			return (global::Com.Norlebex.Mobilesdk.Menaggio.DisconnectReason[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/norlebex/mobilesdk/chiavenna/DisconnectReason;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Norlebex.Mobilesdk.Menaggio.DisconnectReason));
		}

		/// <summary>
		/// Must name the same Java class as the Register attribute above. Every static getter,
		/// ValueOf and Values resolve their keys against it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/norlebex/mobilesdk/chiavenna/DisconnectReason", typeof (DisconnectReason));
	}
}
