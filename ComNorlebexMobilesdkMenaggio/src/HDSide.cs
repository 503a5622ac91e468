/*
 * Exposes a Java enum with two constants, Left and Right, to managed code through JNI. Each
 * constant property reads the Java static field every time it is accessed and wraps the returned
 * reference as a managed HDSide. ValueOf and Values forward to the Java enum's static methods of
 * the same names. Every field lookup, method call and threshold member goes through the single
 * shared `_members` object declared at the bottom of the class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Norlebex.Mobilesdk.Menaggio {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/class[@name='HDSide']"
	[global::Android.Runtime.Register ("com/norlebex/mobilesdk/chiavenna/HDSide", DoNotGenerateAcw=true)]
	public sealed class HDSide : global::Java.Lang.Enum {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/class[@name='HDSide']/field[@name='Left']"
		[Register ("Left")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.HDSide? Left {
			get {
				// The key is the Java field name, a dot, and the field's JNI type descriptor. The
				// lookup needs both parts, so renaming the Java field or its package means
				// changing this string.
				const string __id = "Left.Lcom/norlebex/mobilesdk/chiavenna/HDSide;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				// TransferLocalRef hands the local reference from the field read to the wrapper,
				// so it is released there rather than leaking one local reference per access.
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/class[@name='HDSide']/field[@name='Right']"
		[Register ("Right")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.HDSide? Right {
			get {
				const string __id = "Right.Lcom/norlebex/mobilesdk/chiavenna/HDSide;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		protected override IntPtr ThresholdClass {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// The runtime uses this constructor when it wraps an existing Java enum instance.
		/// `transfer` says whether the new wrapper takes over the reference.
		/// </summary>
		internal HDSide (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/class[@name='HDSide']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/norlebex/mobilesdk/chiavenna/HDSide;", "")]
		public static unsafe global::Com.Norlebex.Mobilesdk.Menaggio.HDSide? ValueOf (string? name)
		{
			// NewString creates a JNI local reference to a Java copy of `name`. The finally block
			// deletes it whether or not the call throws.
			var native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/norlebex/mobilesdk/chiavenna/HDSide;", __args);
				// The `!` only silences nullable analysis and performs no check. If the Java
				// method returns null, null is returned here.
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/class[@name='HDSide']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/norlebex/mobilesdk/chiavenna/HDSide;", "")]
		public static unsafe global::Com.Norlebex.Mobilesdk.Menaggio.HDSide[]? Values ()
		{
			// The Java array's local reference is consumed by GetArray. Each element is converted
			// to a managed HDSide in a new managed array.
			return (global::Com.Norlebex.Mobilesdk.Menaggio.HDSide[]?) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/norlebex/mobilesdk/chiavenna/HDSide;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Norlebex.Mobilesdk.Menaggio.HDSide));
		}

		/// <summary>
		/// Binds the Java class name to this managed type. The field and method IDs looked up
		/// through this object are cached by it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/norlebex/mobilesdk/chiavenna/HDSide", typeof (HDSide));
	}
}
