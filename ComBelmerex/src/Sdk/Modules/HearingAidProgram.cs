/*
 * Wraps a Java HearingAidProgram object that holds an int, a string and four boolean flags. Its
 * constructor passes those six values to Java, and its getters read them back one at a time. The
 * string crosses as a Java string whose local reference is released once it has been used. Each
 * getter also has a cached delegate and an n_ method, so Java callers reach a managed subclass
 * override. Every call is looked up in the shared _members table by a key made of the method name
 * and its signature.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Belmerex.Sdk.Modules {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.belmerex.sdk.modules']/class[@name='HearingAidProgram']"
	[global::Android.Runtime.Register ("com/belmerex/sdk/modules/HearingAidProgram", DoNotGenerateAcw=true)]
	public class HearingAidProgram : global::Java.Lang.Object {

		/// <summary>
		/// Java class handle taken from _members; the new modifier hides the base member.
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
		/// These two properties report this class as the binding's own type, so getters on a
		/// managed subclass call the Java method non-virtually instead of recursing into the
		/// override.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference. The transfer argument decides who owns that reference
		/// afterwards.
		/// </summary>
		protected HearingAidProgram (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.belmerex.sdk.modules']/class[@name='HearingAidProgram']/constructor[@name='HearingAidProgram' and count(parameter)=6 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='boolean'] and parameter[4][@type='boolean'] and parameter[5][@type='boolean'] and parameter[6][@type='boolean']]"
		[Register (".ctor", "(ILjava/lang/String;ZZZZ)V", "")]
		public unsafe HearingAidProgram (int p0, string p1, bool p2, bool p3, bool p4, bool p5)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips object creation when a Java instance is already attached to this peer.
			if (Handle != IntPtr.Zero)
				return;

			// p1 becomes a new Java string held as a local reference. That reference must be
			// deleted after the call, which the finally block does.
			var native_p1 = JNIEnv.NewString (p1);
			try {
				// The argument order follows the signature: p0 is the int, p1 the string, and p2
				// to p5 the four booleans in that order. Reordering the arguments here without
				// changing the signature would silently pass flags to the wrong parameters.
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue (p3);
				__args [4] = new JniArgumentValue (p4);
				__args [5] = new JniArgumentValue (p5);
				// The peer handle is set between the start and finish steps, so
				// FinishCreateInstance runs the Java constructor on an object already bound to
				// this.
				var __r = _members.InstanceMethods.StartCreateInstance ("(ILjava/lang/String;ZZZZ)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(ILjava/lang/String;ZZZZ)V", this, __args);
			} finally {
				// Runs even when creation throws, so the temporary Java string is never left
				// behind.
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		static Delegate cb_getIdentifier;
		#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate for n_GetIdentifier once and then returns the cached one. The
		/// Register attribute on Identifier refers to this method by name.
		/// </summary>
		static Delegate GetGetIdentifierHandler ()
		{
			if (cb_getIdentifier == null)
				cb_getIdentifier = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetIdentifier);
			return cb_getIdentifier;
		}

		/// <summary>
		/// Java calls this method. The int result goes back by value, so unlike the object getters
		/// no reference has to be created.
		/// </summary>
		static int n_GetIdentifier (IntPtr jnienv, IntPtr native__this)
		{
			Com.Belmerex.Sdk.Modules.HearingAidProgram __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.HearingAidProgram> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Identifier;
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/class[@name='HearingAidProgram']/method[@name='getIdentifier' and count(parameter)=0]"
		public virtual unsafe int Identifier {
			[Register ("getIdentifier", "()I", "GetGetIdentifierHandler")]
			get {
				const string __id = "getIdentifier.()I";
				// A primitive result, so there is no local reference to wrap or release.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_isRemoteMicStreamer;
		#pragma warning disable 0169
		static Delegate GetIsRemoteMicStreamerHandler ()
		{
			if (cb_isRemoteMicStreamer == null)
				cb_isRemoteMicStreamer = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsRemoteMicStreamer);
			return cb_isRemoteMicStreamer;
		}

		/// <summary>
		/// Looks up the managed peer without owning native__this and returns the virtual property,
		/// so a subclass override answers Java.
		/// </summary>
		static bool n_IsRemoteMicStreamer (IntPtr jnienv, IntPtr native__this)
		{
			Com.Belmerex.Sdk.Modules.HearingAidProgram __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.HearingAidProgram> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsRemoteMicStreamer;
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/class[@name='HearingAidProgram']/method[@name='isRemoteMicStreamer' and count(parameter)=0]"
		public virtual unsafe bool IsRemoteMicStreamer {
			[Register ("isRemoteMicStreamer", "()Z", "GetIsRemoteMicStreamerHandler")]
			get {
				const string __id = "isRemoteMicStreamer.()Z";
				// The Java boolean comes back as a bool. The same pattern serves IsSpecial,
				// IsTinnitus and IsTvStreamer below.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_isSpecial;
		#pragma warning disable 0169
		static Delegate GetIsSpecialHandler ()
		{
			if (cb_isSpecial == null)
				cb_isSpecial = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsSpecial);
			return cb_isSpecial;
		}

		static bool n_IsSpecial (IntPtr jnienv, IntPtr native__this)
		{
			Com.Belmerex.Sdk.Modules.HearingAidProgram __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.HearingAidProgram> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsSpecial;
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/class[@name='HearingAidProgram']/method[@name='isSpecial' and count(parameter)=0]"
		public virtual unsafe bool IsSpecial {
			[Register ("isSpecial", "()Z", "GetIsSpecialHandler")]
			get {
				const string __id = "isSpecial.()Z";
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_isTinnitus;
		#pragma warning disable 0169
		static Delegate GetIsTinnitusHandler ()
		{
			if (cb_isTinnitus == null)
				cb_isTinnitus = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsTinnitus);
			return cb_isTinnitus;
		}

		static bool n_IsTinnitus (IntPtr jnienv, IntPtr native__this)
		{
			Com.Belmerex.Sdk.Modules.HearingAidProgram __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.HearingAidProgram> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsTinnitus;
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/class[@name='HearingAidProgram']/method[@name='isTinnitus' and count(parameter)=0]"
		public virtual unsafe bool IsTinnitus {
			[Register ("isTinnitus", "()Z", "GetIsTinnitusHandler")]
			get {
				const string __id = "isTinnitus.()Z";
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_isTvStreamer;
		#pragma warning disable 0169
		static Delegate GetIsTvStreamerHandler ()
		{
			if (cb_isTvStreamer == null)
				cb_isTvStreamer = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsTvStreamer);
			return cb_isTvStreamer;
		}

		static bool n_IsTvStreamer (IntPtr jnienv, IntPtr native__this)
		{
			Com.Belmerex.Sdk.Modules.HearingAidProgram __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.HearingAidProgram> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsTvStreamer;
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/class[@name='HearingAidProgram']/method[@name='isTvStreamer' and count(parameter)=0]"
		public virtual unsafe bool IsTvStreamer {
			[Register ("isTvStreamer", "()Z", "GetIsTvStreamerHandler")]
			get {
				const string __id = "isTvStreamer.()Z";
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_getName;
		#pragma warning disable 0169
		static Delegate GetGetNameHandler ()
		{
			if (cb_getName == null)
				cb_getName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetName);
			return cb_getName;
		}

		/// <summary>
		/// Returns a new Java string built from the managed Name as a local reference for the Java
		/// caller.
		/// </summary>
		static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
		{
			Com.Belmerex.Sdk.Modules.HearingAidProgram __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.HearingAidProgram> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Name);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.modules']/class[@name='HearingAidProgram']/method[@name='getName' and count(parameter)=0]"
		public virtual unsafe string Name {
			[Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler")]
			get {
				const string __id = "getName.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetString copies the Java string into a managed string and takes over the local
				// reference, so nothing is left to delete. A null Java string comes back as null.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Shared lookup table keyed by the Java class name. Every constructor and getter here goes
		/// through it.
		/// </summary>
		internal static readonly JniPeerMembers _members =  new XAPeerMembers ("com/belmerex/sdk/modules/HearingAidProgram", typeof (HearingAidProgram));
	}
}
