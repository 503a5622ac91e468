/*
 * Wraps the Java IntRange class, which holds two int values read back through Max and Min. The
 * two-int constructor creates the Java object unless a handle is already attached. Each getter
 * calls the Java method virtually, and the n_ callbacks with their cached delegates let Java calls
 * to getMax and getMin reach a managed override. All member lookups go through _members.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Belmerex.Sdk.Modules {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.belmerex.sdk.modules']/class[@name='IntRange']"
	[global::Android.Runtime.Register ("com/belmerex/sdk/modules/IntRange", DoNotGenerateAcw=true)]
	public class IntRange : global::Java.Lang.Object {

		/// <summary>
		/// Adopts an existing Java reference under the given ownership rule instead of creating a
		/// new object.
		/// </summary>
		protected IntRange (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.belmerex.sdk.modules']/class[@name='IntRange']/constructor[@name='IntRange' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register (".ctor", "(II)V", "")]
		public unsafe IntRange (int p0, int p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the Java peer already exists, and creating another would
			// leave two Java objects behind one wrapper.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			var __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (p0);
			__args [1] = new JniArgumentValue (p1);
			// The runtime type is passed so that creation follows the actual managed class, which
			// may be a subclass.
			var __rm = _members.InstanceMethods.StartCreateInstance ("(II)V", ((object) this).GetType (), __args);
			// The handle must be adopted before FinishCreateInstance runs the Java constructor
			// with the same two arguments.
			SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(II)V", this, __args);
		}

		static Delegate? cb_getMax;
#pragma warning disable 0169
		static Delegate GetGetMaxHandler ()
		{
			if (cb_getMax == null)
				cb_getMax = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMax);
			return cb_getMax;
		}

		static int n_GetMax (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Belmerex.Sdk.Modules.IntRange? __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.IntRange> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Reading Max here reaches a managed override when the Java object belongs to a
			// subclass that has one.
			return __this.Max;
		}
#pragma warning restore 0169

		public virtual unsafe int Max {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/class[@name='IntRange']/method[@name='getMax' and count(parameter)=0]"
			[Register ("getMax", "()I", "GetGetMaxHandler")]
			get {
				const string __id = "getMax.()I";
				try {
					// InvokeVirtualInt32Method calls getMax through Java's virtual dispatch, so an
					// override in a Java subclass is honored.
					int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate? cb_getMin;
#pragma warning disable 0169
		static Delegate GetGetMinHandler ()
		{
			if (cb_getMin == null)
				cb_getMin = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMin);
			return cb_getMin;
		}

		static int n_GetMin (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Belmerex.Sdk.Modules.IntRange? __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.IntRange> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Min;
		}
#pragma warning restore 0169

		public virtual unsafe int Min {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/class[@name='IntRange']/method[@name='getMin' and count(parameter)=0]"
			[Register ("getMin", "()I", "GetGetMinHandler")]
			get {
				const string __id = "getMin.()I";
				try {
					// This uses the same virtual call path as Max, but for getMin.
					int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		/// <summary>
		/// Member table for the Java class name, shared by the constructor and both getters.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/belmerex/sdk/modules/IntRange", typeof (IntRange));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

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
	}
}
