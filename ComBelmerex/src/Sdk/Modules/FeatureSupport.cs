/*
 * Wraps the Java feature-support enum for managed code. Four static properties return its
 * constants by reading Java static fields, ValueOf and Values forward to the Java enum's static
 * methods, and FeatureSupportEnumExtensions.ToEnum turns any wrapper into the matching C# value.
 * All Java access is routed through the static _members table created for the Java class name.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Belmerex.Sdk.Modules {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='FeatureSupport']"
	[global::Android.Runtime.Register ("com/belmerex/sdk/modules/FeatureSupport", DoNotGenerateAcw=true)]
	public sealed class FeatureSupport : global::Java.Lang.Enum {

		// Metadata.xml XPath enum field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='FeatureSupport']/field[@name='DISABLED']"
		[Register ("DISABLED")]
		public static global::Com.Belmerex.Sdk.Modules.FeatureSupport Disabled {
			get {
				// The id is the field name plus its descriptor; renaming the Java constant without
				// updating this string breaks the lookup.
				const string __id = "DISABLED.Lcom/belmerex/sdk/modules/FeatureSupport;";

				var __o = _members.StaticFields.GetObjectValue (__id);
				// The wrapper takes ownership of the local reference returned by the field read.
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.FeatureSupport> (__o.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath enum field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='FeatureSupport']/field[@name='ENABLED']"
		[Register ("ENABLED")]
		public static global::Com.Belmerex.Sdk.Modules.FeatureSupport Enabled {
			get {
				const string __id = "ENABLED.Lcom/belmerex/sdk/modules/FeatureSupport;";

				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.FeatureSupport> (__o.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath enum field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='FeatureSupport']/field[@name='UNDETERMINED']"
		[Register ("UNDETERMINED")]
		public static global::Com.Belmerex.Sdk.Modules.FeatureSupport Undetermined {
			get {
				const string __id = "UNDETERMINED.Lcom/belmerex/sdk/modules/FeatureSupport;";

				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.FeatureSupport> (__o.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath enum field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='FeatureSupport']/field[@name='UNSUPPORTED']"
		[Register ("UNSUPPORTED")]
		public static global::Com.Belmerex.Sdk.Modules.FeatureSupport Unsupported {
			get {
				const string __id = "UNSUPPORTED.Lcom/belmerex/sdk/modules/FeatureSupport;";

				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.FeatureSupport> (__o.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='FeatureSupport']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/belmerex/sdk/modules/FeatureSupport;", "")]
		public static unsafe global::Com.Belmerex.Sdk.Modules.FeatureSupport ValueOf (string? p0)
		{
			// The string is converted before the try, so the finally block always has a reference
			// to delete.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// The static method is resolved by name plus signature through _members; the
				// returned reference is local and is transferred to the wrapper below.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/belmerex/sdk/modules/FeatureSupport;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.FeatureSupport> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='FeatureSupport']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/belmerex/sdk/modules/FeatureSupport;", "")]
		public static unsafe global::Com.Belmerex.Sdk.Modules.FeatureSupport[]? Values ()
		{
			// Passing null arguments calls the parameterless values(), and the Java array's local
			// reference is consumed while the managed array is built.
			return (global::Com.Belmerex.Sdk.Modules.FeatureSupport[]?) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/belmerex/sdk/modules/FeatureSupport;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (FeatureSupport));
		}

		/// <summary>
		/// Created once per type and shared by every property and method of this class.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/belmerex/sdk/modules/FeatureSupport", typeof (FeatureSupport));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Handle of the Java class, available to other code in the assembly.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Both threshold members report this Java class and managed type from the member table.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Instances come only from wrapping an existing Java reference, never from a public
		/// constructor.
		/// </summary>
		internal FeatureSupport (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	public static class FeatureSupportEnumExtensions {

		public static global::Com.Belmerex.Sdk.Modules.FeatureSupportEnum ToEnum (this global::Com.Belmerex.Sdk.Modules.FeatureSupport input)
		{
			// Matching uses the Java constant's name with underscores removed and case ignored; an
			// unmatched or null input gives the zero value of FeatureSupportEnum.
			return input.ToEnum<global::Com.Belmerex.Sdk.Modules.FeatureSupportEnum> ();
		}
	}

}
