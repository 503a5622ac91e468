/*
 * Wraps the Java enum class com/norlebex/mobilesdk/chiavenna/RemoteControlReadoutResult, with
 * Success, Error and ObjectsNotSupported as static getters plus ValueOf and Values. All of them
 * reach Java through the shared _members table, which links the Java class path to this managed
 * type. Each JNI result arrives as a local reference that the managed wrapper takes over. Since
 * the constants are fetched objects, not compile-time values, branch on them with Equals or on
 * Name() and Ordinal() from Java.Lang.Enum.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Norlebex.Mobilesdk.Menaggio {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='RemoteControlReadoutResult']"
	[global::Android.Runtime.Register ("com/norlebex/mobilesdk/chiavenna/RemoteControlReadoutResult", DoNotGenerateAcw=true)]
	public sealed class RemoteControlReadoutResult : global::Java.Lang.Enum {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='RemoteControlReadoutResult']/field[@name='Success']"
		[Register ("Success")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.RemoteControlReadoutResult Success {
			// No value is cached here. Each get reads the Java static field named by the key's
			// "name.signature" form and wraps the local reference it returns.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.RemoteControlReadoutResult> (_members.StaticFields.GetObjectValue ("Success.Lcom/norlebex/mobilesdk/chiavenna/RemoteControlReadoutResult;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='RemoteControlReadoutResult']/field[@name='Error']"
		[Register ("Error")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.RemoteControlReadoutResult Error {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.RemoteControlReadoutResult> (_members.StaticFields.GetObjectValue ("Error.Lcom/norlebex/mobilesdk/chiavenna/RemoteControlReadoutResult;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='RemoteControlReadoutResult']/field[@name='ObjectsNotSupported']"
		[Register ("ObjectsNotSupported")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.RemoteControlReadoutResult ObjectsNotSupported {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.RemoteControlReadoutResult> (_members.StaticFields.GetObjectValue ("ObjectsNotSupported.Lcom/norlebex/mobilesdk/chiavenna/RemoteControlReadoutResult;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// A borrowed jclass handle that _members keeps. Code using it must not delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Lets the runtime compare an instance's Java class against this generated wrapper's class
		/// when it dispatches a call.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by GetObject to wrap a Java reference. The transfer flag sets whether this wrapper
		/// owns the handle.
		/// </summary>
		internal RemoteControlReadoutResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='RemoteControlReadoutResult']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/norlebex/mobilesdk/chiavenna/RemoteControlReadoutResult;", "")]
		public static unsafe global::Com.Norlebex.Mobilesdk.Menaggio.RemoteControlReadoutResult ValueOf (string name)
		{
			// The name goes to Java as a new string. This method owns that local reference and
			// releases it in the finally block.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/norlebex/mobilesdk/chiavenna/RemoteControlReadoutResult;", __args);
				// Java matches the exact name. ValueOf("Error") returns the same constant as the
				// Error property, while "error" throws IllegalArgumentException from Java's enum
				// valueOf.
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.RemoteControlReadoutResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='RemoteControlReadoutResult']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/norlebex/mobilesdk/chiavenna/RemoteControlReadoutResult;", "")]
		public static unsafe global::Com.Norlebex.Mobilesdk.Menaggio.RemoteControlReadoutResult[] Values ()
		{
			// No arguments go to values(). GetArray returns a new managed array in Java
			// declaration order, so index equals Ordinal(), and the Java array's local reference
			// is freed.
			return (global::Com.Norlebex.Mobilesdk.Menaggio.RemoteControlReadoutResult[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/norlebex/mobilesdk/chiavenna/RemoteControlReadoutResult;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Norlebex.Mobilesdk.Menaggio.RemoteControlReadoutResult));
		}

		/// <summary>
		/// Must name the same Java class as the Register attribute and every key string above.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/norlebex/mobilesdk/chiavenna/RemoteControlReadoutResult", typeof (RemoteControlReadoutResult));
	}
}
