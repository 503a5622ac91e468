/*
 * Wraps the Java enum class com/norlebex/mobilesdk/chiavenna/HDFittingType, exposing
 * CustomerFitting, DefaultFitting, Locked and Unknown as static getters. Every getter, ValueOf and
 * Values calls into Java through the shared _members table, which pairs the Java class path with
 * this managed type. References returned over JNI are handed to the managed wrappers with
 * TransferLocalRef, so the wrapper owns each one. Because the constants are objects fetched at
 * runtime, code needing a switch can branch on Name() or Ordinal() from Java.Lang.Enum rather than
 * on the properties.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Norlebex.Mobilesdk.Menaggio {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='HDFittingType']"
	[global::Android.Runtime.Register ("com/norlebex/mobilesdk/chiavenna/HDFittingType", DoNotGenerateAcw=true)]
	public sealed class HDFittingType : global::Java.Lang.Enum {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='HDFittingType']/field[@name='CustomerFitting']"
		[Register ("CustomerFitting")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.HDFittingType CustomerFitting {
			// Reads the Java static field through the "name.signature" key on every access. A
			// mismatch between this key and the Java field is only found at runtime, when the
			// lookup fails.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDFittingType> (_members.StaticFields.GetObjectValue ("CustomerFitting.Lcom/norlebex/mobilesdk/chiavenna/HDFittingType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='HDFittingType']/field[@name='DefaultFitting']"
		[Register ("DefaultFitting")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.HDFittingType DefaultFitting {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDFittingType> (_members.StaticFields.GetObjectValue ("DefaultFitting.Lcom/norlebex/mobilesdk/chiavenna/HDFittingType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='HDFittingType']/field[@name='Locked']"
		[Register ("Locked")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.HDFittingType Locked {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDFittingType> (_members.StaticFields.GetObjectValue ("Locked.Lcom/norlebex/mobilesdk/chiavenna/HDFittingType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='HDFittingType']/field[@name='Unknown']"
		[Register ("Unknown")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.HDFittingType Unknown {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDFittingType> (_members.StaticFields.GetObjectValue ("Unknown.Lcom/norlebex/mobilesdk/chiavenna/HDFittingType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The jclass that _members holds for HDFittingType. It is a borrowed handle and must not
		/// be deleted by callers.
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
		/// These point the runtime at this exact Java class and managed type, so it can tell when
		/// an instance's real type differs during dispatch.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal because only the binding runtime, through GetObject, creates these wrappers.
		/// The transfer value decides whether the wrapper takes ownership of javaReference.
		/// </summary>
		internal HDFittingType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='HDFittingType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/norlebex/mobilesdk/chiavenna/HDFittingType;", "")]
		public static unsafe global::Com.Norlebex.Mobilesdk.Menaggio.HDFittingType ValueOf (string name)
		{
			// The name becomes a new Java string. Its local reference is owned here and freed in
			// the finally block on both the success and exception paths.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				// The Java name must match exactly. ValueOf("Locked") yields the same constant as
				// Locked, but "LOCKED" matches nothing, and Java's enum valueOf throws
				// IllegalArgumentException.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/norlebex/mobilesdk/chiavenna/HDFittingType;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDFittingType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.menaggio']/class[@name='HDFittingType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/norlebex/mobilesdk/chiavenna/HDFittingType;", "")]
		public static unsafe global::Com.Norlebex.Mobilesdk.Menaggio.HDFittingType[] Values ()
		{
			// Passes no arguments to values(). GetArray builds a new managed HDFittingType array
			// in Java declaration order, so array index and Ordinal() agree.
			return (global::Com.Norlebex.Mobilesdk.Menaggio.HDFittingType[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/norlebex/mobilesdk/chiavenna/HDFittingType;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Norlebex.Mobilesdk.Menaggio.HDFittingType));
		}

		/// <summary>
		/// Initialized before first use by any static member. The class path must stay identical to
		/// the one in the Register attribute and in each key string.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/norlebex/mobilesdk/chiavenna/HDFittingType", typeof (HDFittingType));
	}
}
