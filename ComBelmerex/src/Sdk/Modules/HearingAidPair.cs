/*
 * Wraps a Java HearingAidPair object so managed code can create one from two HearingAid objects
 * and a PairStatus, and read back the left aid, the right aid and the status. Each getter calls
 * into Java through the shared _members table, which looks the method up by its
 * name-plus-signature key, and then wraps the reference that comes back. Each getter also has a
 * cached static delegate and an n_ method that Java can call. Through that route, a managed
 * subclass that overrides Left, Right or PairStatus also answers Java callers.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Belmerex.Sdk.Modules {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.belmerex.sdk.modules']/class[@name='HearingAidPair']"
	[global::Android.Runtime.Register ("com/belmerex/sdk/modules/HearingAidPair", DoNotGenerateAcw=true)]
	public class HearingAidPair : global::Java.Lang.Object {

		/// <summary>
		/// Handle of the Java class that this binding resolves against. The new modifier hides the
		/// base member of the same name.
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
		/// ThresholdClass and ThresholdType give this binding's own Java class and managed type.
		/// The runtime uses them to tell an instance of exactly this type apart from an instance of
		/// a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists. The transfer argument says whether this peer
		/// takes over the given reference or leaves it with the caller.
		/// </summary>
		protected HearingAidPair (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.belmerex.sdk.modules']/class[@name='HearingAidPair']/constructor[@name='HearingAidPair' and count(parameter)=3 and parameter[1][@type='com.belmerex.sdk.modules.HearingAid'] and parameter[2][@type='com.belmerex.sdk.modules.HearingAid'] and parameter[3][@type='com.belmerex.sdk.modules.PairStatus']]"
		[Register (".ctor", "(Lcom/belmerex/sdk/modules/HearingAid;Lcom/belmerex/sdk/modules/HearingAid;Lcom/belmerex/sdk/modules/PairStatus;)V", "")]
		public unsafe HearingAidPair (global::Com.Belmerex.Sdk.Modules.HearingAid p0, global::Com.Belmerex.Sdk.Modules.HearingAid p1, global::Com.Belmerex.Sdk.Modules.PairStatus p2)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java instance is already bound to this peer, so a second
			// Java object must not be created.
			if (Handle != IntPtr.Zero)
				return;

			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			// A null argument becomes IntPtr.Zero, which Java receives as null. The handles of the
			// wrappers are only read here, not released.
			__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JniArgumentValue (p2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			// StartCreateInstance makes the Java object for the runtime type. SetHandle binds that
			// object to this peer and takes over the local reference. FinishCreateInstance then
			// runs the constructor with the same three arguments and is passed this, so the handle
			// must already be set.
			var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/belmerex/sdk/modules/HearingAid;Lcom/belmerex/sdk/modules/HearingAid;Lcom/belmerex/sdk/modules/PairStatus;)V", GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(Lcom/belmerex/sdk/modules/HearingAid;Lcom/belmerex/sdk/modules/HearingAid;Lcom/belmerex/sdk/modules/PairStatus;)V", this, __args);
		}

		static Delegate cb_getLeft;
		#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate for n_GetLeft on the first request and reuses it afterwards. The
		/// Register attribute on Left names this method as its handler, so renaming it breaks that
		/// link.
		/// </summary>
		static Delegate GetGetLeftHandler ()
		{
			if (cb_getLeft == null)
				cb_getLeft = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLeft);
			return cb_getLeft;
		}

		/// <summary>
		/// Java calls this method. It finds the managed peer without taking over native__this,
		/// reads the virtual Left so that an override is used, and returns a new local reference to
		/// Java.
		/// </summary>
		static IntPtr n_GetLeft (IntPtr jnienv, IntPtr native__this)
		{
			Com.Belmerex.Sdk.Modules.HearingAidPair __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.HearingAidPair> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Left);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/class[@name='HearingAidPair']/method[@name='getLeft' and count(parameter)=0]"
		public virtual unsafe global::Com.Belmerex.Sdk.Modules.HearingAid Left {
			[Register ("getLeft", "()Lcom/belmerex/sdk/modules/HearingAid;", "GetGetLeftHandler")]
			get {
				const string __id = "getLeft.()Lcom/belmerex/sdk/modules/HearingAid;";
				// For an instance of exactly this type, the Java method is dispatched virtually.
				// For a managed subclass, this class's method is called non-virtually, so an
				// override that calls base.Left does not loop back through n_GetLeft.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The returned local reference is handed to the wrapper, and a null result from
				// Java comes back as null.
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAid> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getPairStatus;
		#pragma warning disable 0169
		static Delegate GetGetPairStatusHandler ()
		{
			if (cb_getPairStatus == null)
				cb_getPairStatus = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPairStatus);
			return cb_getPairStatus;
		}

		static IntPtr n_GetPairStatus (IntPtr jnienv, IntPtr native__this)
		{
			Com.Belmerex.Sdk.Modules.HearingAidPair __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.HearingAidPair> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.PairStatus);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/class[@name='HearingAidPair']/method[@name='getPairStatus' and count(parameter)=0]"
		public virtual unsafe global::Com.Belmerex.Sdk.Modules.PairStatus PairStatus {
			[Register ("getPairStatus", "()Lcom/belmerex/sdk/modules/PairStatus;", "GetGetPairStatusHandler")]
			get {
				const string __id = "getPairStatus.()Lcom/belmerex/sdk/modules/PairStatus;";
				// Uses the same dispatch as Left and wraps the Java enum constant that is
				// returned.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.PairStatus> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getRight;
		#pragma warning disable 0169
		static Delegate GetGetRightHandler ()
		{
			if (cb_getRight == null)
				cb_getRight = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRight);
			return cb_getRight;
		}

		static IntPtr n_GetRight (IntPtr jnienv, IntPtr native__this)
		{
			Com.Belmerex.Sdk.Modules.HearingAidPair __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.HearingAidPair> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Mirrors n_GetLeft for the right aid.
			return JNIEnv.ToLocalJniHandle (__this.Right);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/class[@name='HearingAidPair']/method[@name='getRight' and count(parameter)=0]"
		public virtual unsafe global::Com.Belmerex.Sdk.Modules.HearingAid Right {
			[Register ("getRight", "()Lcom/belmerex/sdk/modules/HearingAid;", "GetGetRightHandler")]
			get {
				const string __id = "getRight.()Lcom/belmerex/sdk/modules/HearingAid;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAid> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Binds the Java class name to this managed type. The constructor, the getters and the
		/// class handle all resolve through it.
		/// </summary>
		internal static readonly JniPeerMembers _members =  new XAPeerMembers ("com/belmerex/sdk/modules/HearingAidPair", typeof (HearingAidPair));
	}
}
