/*
 * Exposes the Java enum PairStatus as managed static properties for six constants: MATCHING_PAIR,
 * MISSING_LEFT, MISSING_RIGHT, NO_HEARING_AIDS, SINGLE_LEFT and SINGLE_RIGHT. HearingAidPair takes
 * one of these in its constructor and returns one from its PairStatus getter. Every property read
 * fetches the Java static field again through _members and wraps it. ValueOf and Values reach the
 * enum's static Java methods through the same table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Belmerex.Sdk.Modules {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='PairStatus']"
	[global::Android.Runtime.Register ("com/belmerex/sdk/modules/PairStatus", DoNotGenerateAcw=true)]
	public sealed class PairStatus : global::Java.Lang.Enum {


		// Metadata.xml XPath field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='PairStatus']/field[@name='MATCHING_PAIR']"
		[Register ("MATCHING_PAIR")]
		public static global::Com.Belmerex.Sdk.Modules.PairStatus MatchingPair {
			get {
				// The field key combines the constant name with its type signature, and the
				// wrapper takes over the returned local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.PairStatus> (_members.StaticFields.GetObjectValue ("MATCHING_PAIR.Lcom/belmerex/sdk/modules/PairStatus;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='PairStatus']/field[@name='MISSING_LEFT']"
		[Register ("MISSING_LEFT")]
		public static global::Com.Belmerex.Sdk.Modules.PairStatus MissingLeft {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.PairStatus> (_members.StaticFields.GetObjectValue ("MISSING_LEFT.Lcom/belmerex/sdk/modules/PairStatus;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='PairStatus']/field[@name='MISSING_RIGHT']"
		[Register ("MISSING_RIGHT")]
		public static global::Com.Belmerex.Sdk.Modules.PairStatus MissingRight {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.PairStatus> (_members.StaticFields.GetObjectValue ("MISSING_RIGHT.Lcom/belmerex/sdk/modules/PairStatus;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='PairStatus']/field[@name='NO_HEARING_AIDS']"
		[Register ("NO_HEARING_AIDS")]
		public static global::Com.Belmerex.Sdk.Modules.PairStatus NoHearingAids {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.PairStatus> (_members.StaticFields.GetObjectValue ("NO_HEARING_AIDS.Lcom/belmerex/sdk/modules/PairStatus;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='PairStatus']/field[@name='SINGLE_LEFT']"
		[Register ("SINGLE_LEFT")]
		public static global::Com.Belmerex.Sdk.Modules.PairStatus SingleLeft {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.PairStatus> (_members.StaticFields.GetObjectValue ("SINGLE_LEFT.Lcom/belmerex/sdk/modules/PairStatus;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='PairStatus']/field[@name='SINGLE_RIGHT']"
		[Register ("SINGLE_RIGHT")]
		public static global::Com.Belmerex.Sdk.Modules.PairStatus SingleRight {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.PairStatus> (_members.StaticFields.GetObjectValue ("SINGLE_RIGHT.Lcom/belmerex/sdk/modules/PairStatus;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Java class handle for PairStatus; the new modifier hides the inherited member.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// These properties identify this sealed class as the binding's own type for the runtime.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal, so only this assembly and the runtime create wrappers; outside code obtains
		/// constants through the static properties, ValueOf or Values.
		/// </summary>
		internal PairStatus (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='PairStatus']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/belmerex/sdk/modules/PairStatus;", "")]
		public static unsafe global::Com.Belmerex.Sdk.Modules.PairStatus ValueOf (string p0)
		{
			// p0 is copied into a Java string whose local reference must be deleted. The finally
			// block does that even if valueOf throws.
			var native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Java matches the name exactly: "SINGLE_LEFT" finds a constant but "SingleLeft"
				// does not, and a name with no match throws in Java.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/belmerex/sdk/modules/PairStatus;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.PairStatus> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/enum[@name='PairStatus']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/belmerex/sdk/modules/PairStatus;", "")]
		public static unsafe global::Com.Belmerex.Sdk.Modules.PairStatus[] Values ()
		{
			// Each call builds a new managed array from a new Java array, ordered as the constants
			// are declared in Java, not as the properties above are listed.
			return (global::Com.Belmerex.Sdk.Modules.PairStatus[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/belmerex/sdk/modules/PairStatus;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Belmerex.Sdk.Modules.PairStatus));
		}

		/// <summary>
		/// Binds the Java class name to this type for every lookup in this class.
		/// </summary>
		internal static readonly JniPeerMembers _members =  new XAPeerMembers ("com/belmerex/sdk/modules/PairStatus", typeof (PairStatus));
	}
}
