/*
 * Gives managed code the Java hearing-aid side enum. Both, Left and Right read the Java constants
 * from static fields, ValueOf looks up a constant by name, and Values returns all of them.
 * HearingAidSideEnumExtensions.ToEnum converts a wrapper to the C# enum by name. Every call
 * resolves through the one _members table for the Java class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Belmerex.Sdk.Modules {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='HearingAidSide']"
	[global::Android.Runtime.Register ("com/belmerex/sdk/modules/HearingAidSide", DoNotGenerateAcw=true)]
	public sealed class HearingAidSide : global::Java.Lang.Enum {

		// Metadata.xml XPath enum field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='HearingAidSide']/field[@name='BOTH']"
		[Register ("BOTH")]
		public static global::Com.Belmerex.Sdk.Modules.HearingAidSide Both {
			get {
				// Each read goes back to the Java static field and wraps what it returns, taking
				// over its local reference.
				const string __id = "BOTH.Lcom/belmerex/sdk/modules/HearingAidSide;";

				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (__o.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath enum field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='HearingAidSide']/field[@name='LEFT']"
		[Register ("LEFT")]
		public static global::Com.Belmerex.Sdk.Modules.HearingAidSide Left {
			get {
				const string __id = "LEFT.Lcom/belmerex/sdk/modules/HearingAidSide;";

				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (__o.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath enum field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='HearingAidSide']/field[@name='RIGHT']"
		[Register ("RIGHT")]
		public static global::Com.Belmerex.Sdk.Modules.HearingAidSide Right {
			get {
				const string __id = "RIGHT.Lcom/belmerex/sdk/modules/HearingAidSide;";

				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (__o.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='HearingAidSide']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/belmerex/sdk/modules/HearingAidSide;", "")]
		public static unsafe global::Com.Belmerex.Sdk.Modules.HearingAidSide ValueOf (string? p0)
		{
			// The temporary Java string is deleted in the finally block, including when valueOf
			// throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/belmerex/sdk/modules/HearingAidSide;", __args);
				// Ownership of the returned local reference passes to the wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='HearingAidSide']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/belmerex/sdk/modules/HearingAidSide;", "")]
		public static unsafe global::Com.Belmerex.Sdk.Modules.HearingAidSide[]? Values ()
		{
			// The Java array of constants becomes a managed array of HearingAidSide wrappers, and
			// the local array reference is handed over in the conversion.
			return (global::Com.Belmerex.Sdk.Modules.HearingAidSide[]?) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/belmerex/sdk/modules/HearingAidSide;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (HearingAidSide));
		}

		/// <summary>
		/// Member table for the Java class; field and method ids are resolved through it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/belmerex/sdk/modules/HearingAidSide", typeof (HearingAidSide));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Exposes the Java class handle from the same peer type as the member table.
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
		/// Internal constructor that adopts an existing Java reference under the given ownership
		/// rule.
		/// </summary>
		internal HearingAidSide (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	public static class HearingAidSideEnumExtensions {

		public static global::Com.Belmerex.Sdk.Modules.HearingAidSideEnum ToEnum (this global::Com.Belmerex.Sdk.Modules.HearingAidSide input)
		{
			// The mapping uses the Java constant's name, so LEFT would map to a member spelled
			// Left in any case; a null input or a name with no matching member gives the zero
			// value.
			return input.ToEnum<global::Com.Belmerex.Sdk.Modules.HearingAidSideEnum> ();
		}
	}
}
