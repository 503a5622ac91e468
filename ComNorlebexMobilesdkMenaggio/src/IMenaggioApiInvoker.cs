/*
 * Wraps a Java object that implements the SDK interface so managed code can call it as
 * IMenaggioApi. It also provides the static entry points through which Java can call a managed
 * implementation. Each interface member comes as a pair. The outbound side looks up a JNI method
 * ID on first use, caches it per instance and invokes it on Handle. The inbound side is an `n_`
 * method, reached through a lazily created delegate, that wraps the incoming handles without
 * taking ownership and forwards to the managed implementation. The constructor checks the handle's
 * type and keeps a global reference to the object's runtime class; every outbound lookup uses it
 * and Dispose releases it.
 */
using System;
using Android.Runtime;

namespace Com.Norlebex.Mobilesdk.Menaggio {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='SdkApi']"
	[global::Android.Runtime.Register ("com/norlebex/mobilesdk/chiavenna/SdkApi", DoNotGenerateAcw=true)]
	internal class IMenaggioApiInvoker : Java.Lang.Object, global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi {

		/// <summary>
		/// Keyed to the interface's Java name. It supplies the interface class used by Validate and
		/// the value returned from JniPeerMembers, but not the class used for method ID lookups.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("com/norlebex/mobilesdk/chiavenna/SdkApi", typeof (IMenaggioApiInvoker));

		/// <summary>
		/// This is the interface class, used only to check an incoming handle in Validate. It is
		/// distinct from the per-instance class_ref, which is the object's concrete class.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// Returns the wrapped object's concrete class, not the interface class. After Dispose it
		/// is zero.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get {
				return class_ref;
			}
		}

		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// A global reference to the runtime class of the wrapped object. It is set once in the
		/// constructor, and every GetMethodID call below resolves against it. Dispose deletes it
		/// and resets it to zero.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Lets callers turn a raw handle into the interface type. The runtime decides whether to
		/// reuse an existing wrapper or create one such as this invoker.
		/// </summary>
		public static global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi> (handle, transfer);
		}


		/// <summary>
		/// Runs inside the base constructor call, so a handle whose object does not implement the
		/// interface throws InvalidCastException before any wrapper state exists. The message names
		/// the object's actual Java class and the interface name.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				            JNIEnv.GetClassNameFromInstance (handle), "com.norlebex.mobilesdk.chiavenna.SdkApi"));
			return handle;
		}

		/// <summary>
		/// Zeroing class_ref after deleting it means a second Dispose skips the delete instead of
		/// freeing the same global reference twice. The class reference is released before
		/// base.Dispose handles the object reference.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IMenaggioApiInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, valid only in the current JNI frame. It is
			// promoted to a global reference so the cached class outlives this call, and then the
			// local one is deleted so it does not count against the local reference limit.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Static and shared by all instances. It stays null until the handler getter below first
		/// runs.
		/// </summary>
		static Delegate cb_isDiscoveryRunning;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate wrapping n_IsDiscoveryRunning on first request and returns the same
		/// instance afterwards. Keeping it in a static field keeps it reachable while native code
		/// may still hold a pointer to it.
		/// </summary>
		static Delegate GetIsDiscoveryRunningHandler ()
		{
			if (cb_isDiscoveryRunning == null)
				cb_isDiscoveryRunning = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsDiscoveryRunning);
			return cb_isDiscoveryRunning;
		}

		/// <summary>
		/// Entry point for a Java call on a managed implementation. DoNotTransfer is used because
		/// the JNI caller still owns `native__this`, so the wrapper must not release it.
		/// </summary>
		static bool n_IsDiscoveryRunning (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsDiscoveryRunning;
		}
#pragma warning restore 0169
		/// <summary>
		/// Zero means the method ID has not been looked up yet. IDs are cached per instance because
		/// class_ref is per instance.
		/// </summary>
		IntPtr id_isDiscoveryRunning;
		public bool IsDiscoveryRunning {
			get {
				// Looks up "isDiscoveryRunning" with descriptor "()Z", meaning no arguments and a
				// boolean result. Only the first call pays for the lookup.
				if (id_isDiscoveryRunning == IntPtr.Zero)
					id_isDiscoveryRunning = JNIEnv.GetMethodID (class_ref, "isDiscoveryRunning", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_isDiscoveryRunning);
			}
		}

		/// <summary>
		/// Same lazy delegate pattern as the discovery pair above, here for the pairing-state
		/// getter.
		/// </summary>
		static Delegate cb_isPairingInProcess;
#pragma warning disable 0169
		static Delegate GetIsPairingInProcessHandler ()
		{
			if (cb_isPairingInProcess == null)
				cb_isPairingInProcess = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsPairingInProcess);
			return cb_isPairingInProcess;
		}

		/// <summary>
		/// Reads the managed implementation's property and returns the boolean straight to the Java
		/// caller.
		/// </summary>
		static bool n_IsPairingInProcess (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsPairingInProcess;
		}
#pragma warning restore 0169
		IntPtr id_isPairingInProcess;
		public bool IsPairingInProcess {
			get {
				// Descriptor "()Z": no arguments, Java boolean result.
				if (id_isPairingInProcess == IntPtr.Zero)
					id_isPairingInProcess = JNIEnv.GetMethodID (class_ref, "isPairingInProcess", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_isPairingInProcess);
			}
		}

		static Delegate cb_getPairedDevices;
#pragma warning disable 0169
		/// <summary>
		/// Created once, then reused for every Java call that returns the paired device list.
		/// </summary>
		static Delegate GetGetPairedDevicesHandler ()
		{
			if (cb_getPairedDevices == null)
				cb_getPairedDevices = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPairedDevices);
			return cb_getPairedDevices;
		}

		/// <summary>
		/// Converts the managed list the implementation returns into a Java List local reference.
		/// Ownership of that reference passes back to the JNI caller.
		/// </summary>
		static IntPtr n_GetPairedDevices (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JavaList<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo>.ToLocalJniHandle (__this.PairedDevices);
		}
#pragma warning restore 0169
		/// <summary>
		/// Method ID cache for getPairedDevices. It is filled on the first read of
		/// PairedDeviceInfo, not in the constructor.
		/// </summary>
		IntPtr id_getPairedDevices;
		public System.Collections.Generic.IList<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> PairedDevices {
			get {
				if (id_getPairedDevices == IntPtr.Zero)
					id_getPairedDevices = JNIEnv.GetMethodID (class_ref, "getPairedDevices", "()Ljava/util/List;");
				// The descriptor promises a java.util.List. TransferLocalRef lets the list wrapper
				// own and later release the returned reference. A null Java result is not checked
				// here despite the `!`.
				return JavaList<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getPairedDevices), JniHandleOwnership.TransferLocalRef)!;
			}
		}

		static Delegate cb_abortPairing;
#pragma warning disable 0169
		/// <summary>
		/// Action rather than Func because the Java method returns void. The delegate shape has to
		/// match the `n_` method's parameters exactly.
		/// </summary>
		static Delegate GetAbortPairingHandler ()
		{
			if (cb_abortPairing == null)
				cb_abortPairing = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_AbortPairing);
			return cb_abortPairing;
		}

		/// <summary>
		/// Forwards the void call with no arguments other than the wrapped target.
		/// </summary>
		static void n_AbortPairing (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.AbortPairing ();
		}
#pragma warning restore 0169
		IntPtr id_abortPairing;
		public void AbortPairing ()
		{
			// Descriptor "()V": no arguments, no result.
			if (id_abortPairing == IntPtr.Zero)
				id_abortPairing = JNIEnv.GetMethodID (class_ref, "abortPairing", "()V");
			JNIEnv.CallVoidMethod (Handle, id_abortPairing);
		}

		/// <summary>
		/// The long name spells out the Java parameter types so this cache stays unique even if
		/// overloads are added. The isBinauralSystem pair below shows why that matters.
		/// </summary>
		static Delegate cb_createRemoteControl_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Listener_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_;
#pragma warning disable 0169
		/// <summary>
		/// Returns the delegate for the five-pointer native signature: JNI env, target, and three
		/// object arguments, giving back one object handle.
		/// </summary>
		static Delegate GetCreateRemoteControl_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Listener_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Handler ()
		{
			if (cb_createRemoteControl_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Listener_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ == null)
				cb_createRemoteControl_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Listener_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_CreateRemoteControl_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Listener_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_);
			return cb_createRemoteControl_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Listener_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_;
		}

		/// <summary>
		/// Each of the three object arguments is wrapped with DoNotTransfer because the Java caller
		/// still owns them. The managed result is converted to a fresh local reference, which the
		/// JNI caller receives and owns.
		/// </summary>
		static IntPtr n_CreateRemoteControl_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Listener_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener, IntPtr native_leftDevice, IntPtr native_rightDevice)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListener? listener = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListener> (native_listener, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo? leftDevice = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (native_leftDevice, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo? rightDevice = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (native_rightDevice, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.CreateRemoteControl (listener, leftDevice, rightDevice));
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for createRemoteControl. It starts at zero until the first call.
		/// </summary>
		IntPtr id_createRemoteControl_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Listener_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='SdkApi']/method[@name='createRemoteControl' and count(parameter)=3 and parameter[1][@type='com.norlebex.mobilesdk.chiavenna.RemoteControl.Listener'] and parameter[2][@type='com.norlebex.mobilesdk.chiavenna.SdkApi.PairedDeviceInfo'] and parameter[3][@type='com.norlebex.mobilesdk.chiavenna.SdkApi.PairedDeviceInfo']]"
		[Register ("createRemoteControl", "(Lcom/norlebex/mobilesdk/chiavenna/RemoteControl$Listener;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;)Lcom/norlebex/mobilesdk/chiavenna/RemoteControl;", "")]
		public unsafe global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl? CreateRemoteControl (global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListener? listener, global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo? leftDevice, global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo? rightDevice)
		{
			// The descriptor lists the listener type and two PairedDeviceInfo types in order, with
			// RemoteControl as the return type. `$` marks nested Java types.
			if (id_createRemoteControl_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Listener_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ == IntPtr.Zero)
				id_createRemoteControl_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Listener_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ = JNIEnv.GetMethodID (class_ref, "createRemoteControl", "(Lcom/norlebex/mobilesdk/chiavenna/RemoteControl$Listener;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;)Lcom/norlebex/mobilesdk/chiavenna/RemoteControl;");
			// One JValue per argument, on the stack, so no heap allocation per call. Each JValue
			// carries the argument's Java handle, and a null argument is passed as a null
			// reference.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (listener);
			__args [1] = new JValue (leftDevice);
			__args [2] = new JValue (rightDevice);
			// The returned local reference is handed to the wrapper with TransferLocalRef. A null
			// Java result comes back as null.
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl? __ret = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (JNIEnv.CallObjectMethod  (Handle, id_createRemoteControl_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Listener_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_, __args), JniHandleOwnership.TransferLocalRef)!;
			return __ret;
		}

		/// <summary>
		/// First of two isBinauralSystem overloads, taking two DiscoveryResult objects. Its
		/// delegate and method ID are cached separately from the PairedDeviceInfo overload so
		/// neither can pick up the other's entry.
		/// </summary>
		static Delegate cb_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_;
#pragma warning disable 0169
		static Delegate GetIsBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Handler ()
		{
			if (cb_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ == null)
				cb_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_IsBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_);
			return cb_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_;
		}

		/// <summary>
		/// Wraps both DiscoveryResult handles without taking ownership, then lets managed overload
		/// resolution choose the DiscoveryResult version.
		/// </summary>
		static bool n_IsBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ (IntPtr jnienv, IntPtr native__this, IntPtr native_resultA, IntPtr native_resultB)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResult? resultA = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResult> (native_resultA, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResult? resultB = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResult> (native_resultB, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.IsBinauralSystem (resultA, resultB);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID for the DiscoveryResult overload only.
		/// </summary>
		IntPtr id_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='SdkApi']/method[@name='isBinauralSystem' and count(parameter)=2 and parameter[1][@type='com.norlebex.mobilesdk.chiavenna.SdkApi.DiscoveryResult'] and parameter[2][@type='com.norlebex.mobilesdk.chiavenna.SdkApi.DiscoveryResult']]"
		[Register ("isBinauralSystem", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult;)Z", "")]
		public unsafe bool IsBinauralSystem (global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResult? resultA, global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResult? resultB)
		{
			// The descriptor names DiscoveryResult twice and ends in Z. Swapping in the
			// PairedDeviceInfo descriptor would bind to the other Java overload.
			if (id_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ == IntPtr.Zero)
				id_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ = JNIEnv.GetMethodID (class_ref, "isBinauralSystem", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult;)Z");
			// Arguments stay in declaration order: resultA fills slot 0 and resultB fills slot 1.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (resultA);
			__args [1] = new JValue (resultB);
			bool __ret = JNIEnv.CallBooleanMethod (Handle, id_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_, __args);
			return __ret;
		}

		/// <summary>
		/// Second isBinauralSystem overload, taking two PairedDeviceInfo objects. It has its own
		/// delegate cache.
		/// </summary>
		static Delegate cb_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_;
#pragma warning disable 0169
		static Delegate GetIsBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Handler ()
		{
			if (cb_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ == null)
				cb_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_IsBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_);
			return cb_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_;
		}

		/// <summary>
		/// Same forwarding as the DiscoveryResult version. The declared types of deviceA and
		/// deviceB are what make the managed call select the PairedDeviceInfo overload.
		/// </summary>
		static bool n_IsBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_deviceA, IntPtr native_deviceB)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo? deviceA = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (native_deviceA, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo? deviceB = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (native_deviceB, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.IsBinauralSystem (deviceA, deviceB);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID for the PairedDeviceInfo overload.
		/// </summary>
		IntPtr id_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='SdkApi']/method[@name='isBinauralSystem' and count(parameter)=2 and parameter[1][@type='com.norlebex.mobilesdk.chiavenna.SdkApi.PairedDeviceInfo'] and parameter[2][@type='com.norlebex.mobilesdk.chiavenna.SdkApi.PairedDeviceInfo']]"
		[Register ("isBinauralSystem", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;)Z", "")]
		public unsafe bool IsBinauralSystem (global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo? deviceA, global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo? deviceB)
		{
			// The descriptor names PairedDeviceInfo twice and returns a Java boolean. It must
			// match the Java overload exactly or GetMethodID fails.
			if (id_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ == IntPtr.Zero)
				id_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ = JNIEnv.GetMethodID (class_ref, "isBinauralSystem", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;)Z");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (deviceA);
			__args [1] = new JValue (deviceB);
			bool __ret = JNIEnv.CallBooleanMethod (Handle, id_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_, __args);
			return __ret;
		}

		/// <summary>
		/// Lazy delegate cache for the no-argument removeAllPairings callback.
		/// </summary>
		static Delegate cb_removeAllPairings;
#pragma warning disable 0169
		static Delegate GetRemoveAllPairingsHandler ()
		{
			if (cb_removeAllPairings == null)
				cb_removeAllPairings = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_RemoveAllPairings);
			return cb_removeAllPairings;
		}

		/// <summary>
		/// Forwards a void call with no arguments to the managed implementation.
		/// </summary>
		static void n_RemoveAllPairings (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.RemoveAllPairings ();
		}
#pragma warning restore 0169
		IntPtr id_removeAllPairings;
		public void RemoveAllPairings ()
		{
			// Descriptor "()V". The ID is resolved on the first call and reused afterwards.
			if (id_removeAllPairings == IntPtr.Zero)
				id_removeAllPairings = JNIEnv.GetMethodID (class_ref, "removeAllPairings", "()V");
			JNIEnv.CallVoidMethod (Handle, id_removeAllPairings);
		}

		/// <summary>
		/// Delegate cache for removePairing. The suffix encodes its single PairedDeviceInfo
		/// parameter.
		/// </summary>
		static Delegate cb_removePairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_;
#pragma warning disable 0169
		static Delegate GetRemovePairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Handler ()
		{
			if (cb_removePairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ == null)
				cb_removePairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemovePairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_);
			return cb_removePairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_;
		}

		/// <summary>
		/// The one device argument is wrapped with DoNotTransfer and passed through unchanged,
		/// including when the lookup yields null.
		/// </summary>
		static void n_RemovePairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_deviceInfo)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo? deviceInfo = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (native_deviceInfo, JniHandleOwnership.DoNotTransfer)!;
			__this.RemovePairing (deviceInfo);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for removePairing. It is filled on first use.
		/// </summary>
		IntPtr id_removePairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='SdkApi']/method[@name='removePairing' and count(parameter)=1 and parameter[1][@type='com.norlebex.mobilesdk.chiavenna.SdkApi.PairedDeviceInfo']]"
		[Register ("removePairing", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;)V", "")]
		public unsafe void RemovePairing (global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo? deviceInfo)
		{
			if (id_removePairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ == IntPtr.Zero)
				id_removePairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ = JNIEnv.GetMethodID (class_ref, "removePairing", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;)V");
			// A single stack slot holds the device handle. Null is sent as a null Java reference.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (deviceInfo);
			JNIEnv.CallVoidMethod (Handle, id_removePairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_, __args);
		}

		static Delegate cb_startDiscovery_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Delegate cache for the startDiscovery callback, which takes one callback-object
		/// argument.
		/// </summary>
		static Delegate GetStartDiscovery_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryCallback_Handler ()
		{
			if (cb_startDiscovery_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryCallback_ == null)
				cb_startDiscovery_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_StartDiscovery_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryCallback_);
			return cb_startDiscovery_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryCallback_;
		}

		/// <summary>
		/// Wraps the Java callback object as the managed callback interface before forwarding, so
		/// the managed implementation receives a typed object rather than a raw handle.
		/// </summary>
		static void n_StartDiscovery_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native__callback)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryCallback? _callback = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryCallback> (native__callback, JniHandleOwnership.DoNotTransfer)!;
			__this.StartDiscovery (_callback);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for startDiscovery, resolved against this instance's class_ref.
		/// </summary>
		IntPtr id_startDiscovery_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryCallback_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='SdkApi']/method[@name='startDiscovery' and count(parameter)=1 and parameter[1][@type='com.norlebex.mobilesdk.chiavenna.SdkApi.DiscoveryCallback']]"
		[Register ("startDiscovery", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryCallback;)V", "")]
		public unsafe void StartDiscovery (global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryCallback? callback)
		{
			if (id_startDiscovery_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryCallback_ == IntPtr.Zero)
				id_startDiscovery_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryCallback_ = JNIEnv.GetMethodID (class_ref, "startDiscovery", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryCallback;)V");
			// The callback's Java handle is what reaches the Java method. A managed callback
			// object must already have a Java peer for that handle to be meaningful.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (callback);
			JNIEnv.CallVoidMethod (Handle, id_startDiscovery_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryCallback_, __args);
		}

		static Delegate cb_stopDiscovery;
#pragma warning disable 0169
		/// <summary>
		/// Lazy delegate cache for the stopDiscovery callback.
		/// </summary>
		static Delegate GetStopDiscoveryHandler ()
		{
			if (cb_stopDiscovery == null)
				cb_stopDiscovery = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StopDiscovery);
			return cb_stopDiscovery;
		}

		/// <summary>
		/// Forwards the stop request with no arguments to the managed implementation.
		/// </summary>
		static void n_StopDiscovery (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.StopDiscovery ();
		}
#pragma warning restore 0169
		IntPtr id_stopDiscovery;
		public void StopDiscovery ()
		{
			// Descriptor "()V". Like every outbound member here, it relies on class_ref still
			// being valid, so calling it after Dispose would look up against a zero class.
			if (id_stopDiscovery == IntPtr.Zero)
				id_stopDiscovery = JNIEnv.GetMethodID (class_ref, "stopDiscovery", "()V");
			JNIEnv.CallVoidMethod (Handle, id_stopDiscovery);
		}

	}
}
