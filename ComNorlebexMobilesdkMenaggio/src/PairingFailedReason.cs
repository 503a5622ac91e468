/*
 * Wraps the Java enum class com/norlebex/mobilesdk/chiavenna/PairingFailedReason, exposing its
 * constants from Unknown through ConnectionFailed as static getters. The getters, ValueOf and
 * Values reach Java only through the shared _members table, which binds the Java class path to
 * this managed type. Each JNI call returns a local reference that GetObject or GetArray takes over
 * with TransferLocalRef, so nothing here frees a returned reference. ValueOf is the one place that
 * creates its own Java object, a string for the name, and it frees that string itself. Constants
 * are runtime objects, so compare them with Equals rather than using them as case labels.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Norlebex.Mobilesdk.Menaggio {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='PairingFailedReason']"
	[global::Android.Runtime.Register ("com/norlebex/mobilesdk/chiavenna/PairingFailedReason", DoNotGenerateAcw=true)]
	public sealed class PairingFailedReason : global::Java.Lang.Enum {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='PairingFailedReason']/field[@name='Unknown']"
		[Register ("Unknown")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason Unknown {
			// Each access reads the static field again over JNI. The text before the dot is the
			// Java field name and the text after it is the field's JNI type, and both must match
			// the Java class or the lookup fails.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason> (_members.StaticFields.GetObjectValue ("Unknown.Lcom/norlebex/mobilesdk/chiavenna/PairingFailedReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='PairingFailedReason']/field[@name='OperationTimeout']"
		[Register ("OperationTimeout")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason OperationTimeout {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason> (_members.StaticFields.GetObjectValue ("OperationTimeout.Lcom/norlebex/mobilesdk/chiavenna/PairingFailedReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='PairingFailedReason']/field[@name='DeviceStateTestInProgress']"
		[Register ("DeviceStateTestInProgress")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason DeviceStateTestInProgress {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason> (_members.StaticFields.GetObjectValue ("DeviceStateTestInProgress.Lcom/norlebex/mobilesdk/chiavenna/PairingFailedReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='PairingFailedReason']/field[@name='Aborted']"
		[Register ("Aborted")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason Aborted {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason> (_members.StaticFields.GetObjectValue ("Aborted.Lcom/norlebex/mobilesdk/chiavenna/PairingFailedReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='PairingFailedReason']/field[@name='RemotePairingLost']"
		[Register ("RemotePairingLost")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason RemotePairingLost {
			// Shares its name with a constant in ConnectionFailureReason, but the two belong to
			// different Java enum classes. Equals between them is false, and neither class's
			// ValueOf accepts the other's instance.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason> (_members.StaticFields.GetObjectValue ("RemotePairingLost.Lcom/norlebex/mobilesdk/chiavenna/PairingFailedReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='PairingFailedReason']/field[@name='RemoteNotPairable']"
		[Register ("RemoteNotPairable")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason RemoteNotPairable {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason> (_members.StaticFields.GetObjectValue ("RemoteNotPairable.Lcom/norlebex/mobilesdk/chiavenna/PairingFailedReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='PairingFailedReason']/field[@name='ConnectionFailed']"
		[Register ("ConnectionFailed")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason ConnectionFailed {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason> (_members.StaticFields.GetObjectValue ("ConnectionFailed.Lcom/norlebex/mobilesdk/chiavenna/PairingFailedReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The jclass handle owned by _members. Callers borrow it and must not delete it.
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
		/// ThresholdClass and ThresholdType name the Java class and managed type of this generated
		/// wrapper. The runtime checks an instance's real type against them when it decides how to
		/// dispatch.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Only GetObject and the binding runtime create wrappers, through this constructor. The
		/// transfer value says whether the new wrapper owns javaReference and must release it.
		/// </summary>
		internal PairingFailedReason (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='PairingFailedReason']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/norlebex/mobilesdk/chiavenna/PairingFailedReason;", "")]
		public static unsafe global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason ValueOf (string name)
		{
			// Creates a Java string copy of the name whose local reference this method alone owns.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				// A single stack-allocated argument slot, matching the one String parameter in the
				// valueOf signature. It lives only as long as this call's stack frame.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				// Java matches the exact constant name. ValueOf("OperationTimeout") returns the
				// same constant as the OperationTimeout property, while a misspelled or
				// differently cased name makes Java throw IllegalArgumentException, which reaches
				// the caller as a managed exception.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/norlebex/mobilesdk/chiavenna/PairingFailedReason;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs on both the return path and the exception path, so the name string's local
				// reference is always released.
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='PairingFailedReason']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/norlebex/mobilesdk/chiavenna/PairingFailedReason;", "")]
		public static unsafe global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason[] Values ()
		{
			// values() takes no arguments, so the argument pointer is null. GetArray copies the
			// Java array into a new managed array whose index matches each constant's Ordinal(),
			// and the Java array's local reference is released.
			return (global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/norlebex/mobilesdk/chiavenna/PairingFailedReason;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason));
		}

		/// <summary>
		/// Set up once before any static member uses it. This class path must agree with the
		/// Register attribute and every key string in the class.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/norlebex/mobilesdk/chiavenna/PairingFailedReason", typeof (PairingFailedReason));
	}
}
