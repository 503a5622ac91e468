/*
 * Wraps the Java enum class com/norlebex/mobilesdk/chiavenna/ConnectionFailureReason so managed
 * code can read its constants, look one up by name and list them all. The static constant getters,
 * ValueOf and Values all reach Java through the shared _members table, which binds that Java class
 * path to this managed type. Each call crosses JNI and gets back a local reference, which
 * Java.Lang.Object.GetObject or JNIEnv.GetArray turns into managed wrappers. The constants are
 * property calls, not compile-time values, so they cannot be C# case labels; compare them with
 * Equals, or use Name() and Ordinal() inherited from Java.Lang.Enum.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Norlebex.Mobilesdk.Menaggio {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='ConnectionFailureReason']"
	[global::Android.Runtime.Register ("com/norlebex/mobilesdk/chiavenna/ConnectionFailureReason", DoNotGenerateAcw=true)]
	public sealed class ConnectionFailureReason : global::Java.Lang.Enum {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='ConnectionFailureReason']/field[@name='NoFailure']"
		[Register ("NoFailure")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason NoFailure {
			// Each read makes a fresh JNI static-field read rather than returning a cached managed
			// value. The key is the Java field name, a dot, then the field's JNI type signature,
			// and both halves must match the Java class exactly or the lookup fails at runtime.
			get {
				// TransferLocalRef hands ownership of the local reference from GetObjectValue to
				// the wrapper, so no DeleteLocalRef is needed here, and adding one would release
				// the handle twice.
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason> (_members.StaticFields.GetObjectValue ("NoFailure.Lcom/norlebex/mobilesdk/chiavenna/ConnectionFailureReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='ConnectionFailureReason']/field[@name='Failed']"
		[Register ("Failed")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason Failed {
			get {
				// Only the quoted field key ties this getter to Java. Renaming the C# property
				// changes nothing on the Java side, but editing the key string does.
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason> (_members.StaticFields.GetObjectValue ("Failed.Lcom/norlebex/mobilesdk/chiavenna/ConnectionFailureReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='ConnectionFailureReason']/field[@name='IncompatibleProtocol']"
		[Register ("IncompatibleProtocol")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason IncompatibleProtocol {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason> (_members.StaticFields.GetObjectValue ("IncompatibleProtocol.Lcom/norlebex/mobilesdk/chiavenna/ConnectionFailureReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='ConnectionFailureReason']/field[@name='InvalidState']"
		[Register ("InvalidState")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason InvalidState {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason> (_members.StaticFields.GetObjectValue ("InvalidState.Lcom/norlebex/mobilesdk/chiavenna/ConnectionFailureReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='ConnectionFailureReason']/field[@name='Cancelled']"
		[Register ("Cancelled")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason Cancelled {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason> (_members.StaticFields.GetObjectValue ("Cancelled.Lcom/norlebex/mobilesdk/chiavenna/ConnectionFailureReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='ConnectionFailureReason']/field[@name='PairingLost']"
		[Register ("PairingLost")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason PairingLost {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason> (_members.StaticFields.GetObjectValue ("PairingLost.Lcom/norlebex/mobilesdk/chiavenna/ConnectionFailureReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='ConnectionFailureReason']/field[@name='RemotePairingLost']"
		[Register ("RemotePairingLost")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason RemotePairingLost {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason> (_members.StaticFields.GetObjectValue ("RemotePairingLost.Lcom/norlebex/mobilesdk/chiavenna/ConnectionFailureReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='ConnectionFailureReason']/field[@name='BusyHigherPrioService']"
		[Register ("BusyHigherPrioService")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason BusyHigherPrioService {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason> (_members.StaticFields.GetObjectValue ("BusyHigherPrioService.Lcom/norlebex/mobilesdk/chiavenna/ConnectionFailureReason;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The raw jclass handle held by _members, for other binding code in this assembly.
		/// _members keeps this reference, so callers must not delete it.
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
		/// ThresholdClass and ThresholdType give the Java class and managed type this wrapper was
		/// generated for. The binding runtime compares an instance's real type against them when it
		/// dispatches a call.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// GetObject calls this when it has to build a wrapper for a Java reference. The transfer
		/// flag decides whether the wrapper takes over the handle and releases it later.
		/// </summary>
		internal ConnectionFailureReason (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='ConnectionFailureReason']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/norlebex/mobilesdk/chiavenna/ConnectionFailureReason;", "")]
		public static unsafe global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason ValueOf (string name)
		{
			// The name is copied into a new Java string. This method owns that local reference,
			// and the finally block frees it even when valueOf throws.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				// One stack slot for the single String parameter in the signature. The pointer is
				// valid only inside this frame, which is why the method is unsafe.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				// Matching uses the exact, case-sensitive Java constant name.
				// ValueOf("PairingLost") gives the same constant as the PairingLost property. A
				// name with no matching constant makes Java's enum valueOf throw
				// IllegalArgumentException, which reaches the caller as a managed exception.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/norlebex/mobilesdk/chiavenna/ConnectionFailureReason;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='ConnectionFailureReason']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/norlebex/mobilesdk/chiavenna/ConnectionFailureReason;", "")]
		public static unsafe global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason[] Values ()
		{
			// values() takes no arguments, so the argument pointer is null. GetArray copies the
			// Java array into a new managed array in Java declaration order, so each index equals
			// Ordinal(), and TransferLocalRef frees the Java array reference.
			return (global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/norlebex/mobilesdk/chiavenna/ConnectionFailureReason;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason));
		}

		/// <summary>
		/// Set once before any static member reads it. This class path must match the Register
		/// attribute and every field and method key, or lookups fail.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/norlebex/mobilesdk/chiavenna/ConnectionFailureReason", typeof (ConnectionFailureReason));
	}
}
