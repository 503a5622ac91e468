/*
 * Lets managed code call a Java object that handles discovery, pairing, paired-device queries,
 * binaural checks and remote-control creation, and lets Java call managed overrides of those
 * methods. Outbound calls go through the shared _members table, which finds each Java method by a
 * name-plus-signature key and passes arguments as an array of JNI values. Inbound calls use a pair
 * of statics for each overridable method: a Get...Handler builds and caches a wrapped delegate,
 * and the n_ method it wraps finds the managed peer for the Java object and calls the virtual C#
 * member. Instances come from the static Get method or the static Instance property; the protected
 * constructor is for the runtime.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Norlebex.Mobilesdk.Menaggio.Internal {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna.internal']/class[@name='SdkApiImpl']"
	[global::Android.Runtime.Register ("com/norlebex/mobilesdk/chiavenna/internal/SdkApiImpl", DoNotGenerateAcw=true)]
	internal class SdkApiImpl : global::Java.Lang.Object, global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi {
		/// <summary>
		/// Each cached delegate starts null and is filled by its Get...Handler on first request,
		/// then reused, so later registrations get the same delegate instance.
		/// </summary>
		static Delegate cb_getApiVersion;
		static Delegate cb_isDiscoveryRunning;
		static Delegate cb_isPairingInProcess;
		static Delegate cb_getPairedDevices;
		static Delegate cb_abortPairing;
		static Delegate cb_createRemoteControl_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Listener_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_;
		/// <summary>
		/// Java overloads differ only by signature, so the field names spell out the parameter
		/// types; the two isBinauralSystem overloads therefore keep separate delegates and
		/// handlers.
		/// </summary>
		static Delegate cb_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_;
		static Delegate cb_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_;
		static Delegate cb_removeAllPairings;
		static Delegate cb_removePairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_;
		static Delegate cb_startDiscovery_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryCallback_;
		static Delegate cb_startPairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairingCallback_;
		static Delegate cb_stopDiscovery;
#pragma warning restore 0649

		// Metadata.xml XPath field reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna.internal']/class[@name='SdkApiImpl']/field[@name='instance']"
		[Register ("instance")]
		public static global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl Instance {
			// Reads the static Java field by its name-plus-type key; TransferLocalRef hands the
			// returned local reference to the managed wrapper, which then owns and releases it.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl> (_members.StaticFields.GetObjectValue ("instance.Lcom/norlebex/mobilesdk/chiavenna/internal/SdkApiImpl;").Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Makes a local reference just for the field write; the finally block deletes it
				// even if SetValue throws, so no local reference is left behind.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue ("instance.Lcom/norlebex/mobilesdk/chiavenna/internal/SdkApiImpl;", new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		/// <summary>
		/// Raw JNI handle of the Java class, taken from _members; it hides the base class_ref so
		/// uses inside this type resolve to this Java class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		/// <summary>
		/// Returning _members makes the base Java.Lang.Object resolve methods and fields against
		/// this Java class rather than java.lang.Object.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		/// <summary>
		/// The threshold class and type mark where this wrapper's Java class and managed type sit
		/// in the hierarchy; both come from _members, so they always describe the same class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
		/// <summary>
		/// Used by the runtime to wrap an existing Java object: javaReference is its handle and
		/// transfer says whether this wrapper takes ownership of it.
		/// </summary>
		protected SdkApiImpl (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Asked for by the interop layer when a managed override of getApiVersion is registered;
		/// the null check creates the delegate only once. JNINativeWrapper.CreateDelegate wraps
		/// n_GetApiVersion so a managed exception is caught at the boundary instead of unwinding
		/// into Java.
		/// </summary>
		static Delegate GetGetApiVersionHandler ()
		{
			if (cb_getApiVersion == null)
				cb_getApiVersion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetApiVersion);
			return cb_getApiVersion;
		}

		/// <summary>
		/// Entry point from Java: jnienv is the JNI environment and native__this is the Java object
		/// being called. DoNotTransfer is used because that handle belongs to the Java caller and
		/// must not be released here.
		/// </summary>
		static IntPtr n_GetApiVersion (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// NewString makes a new Java string as a local reference, which becomes the Java
			// method's return value.
			return JNIEnv.NewString (__this.ApiVersion);
		}

#pragma warning disable 0169
		/// <summary>
		/// Virtual so a managed subclass can override it; the Register attribute on the getter
		/// binds it to getApiVersion and names GetGetApiVersionHandler as the source of the inbound
		/// delegate.
		/// </summary>
		public virtual unsafe global::System.String ApiVersion {
			[Register ("getApiVersion", "()Ljava/lang/String;", "GetGetApiVersionHandler")]
			get {
				// The key is the Java method name, a dot, then its JNI signature; here no
				// arguments and a String result. _members uses the key to look up and cache the
				// method ID.
				const string __id = "getApiVersion.()Ljava/lang/String;";
				// Called on an exact SdkApiImpl this dispatches virtually; on a managed subclass
				// it calls this class's Java method non-virtually, so an override that calls base
				// does not re-enter itself. Passing null means no arguments.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetString copies the Java string into a managed string and, with
				// TransferLocalRef, releases the local reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
#pragma warning restore 0169

		static Delegate GetIsDiscoveryRunningHandler ()
		{
			if (cb_isDiscoveryRunning == null)
				cb_isDiscoveryRunning = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsDiscoveryRunning);
			return cb_isDiscoveryRunning;
		}

		/// <summary>
		/// Same inbound pattern as n_GetApiVersion, but a bool needs no conversion and goes back to
		/// Java as a jboolean.
		/// </summary>
		static bool n_IsDiscoveryRunning (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsDiscoveryRunning;
		}

#pragma warning disable 0169
		public virtual unsafe bool IsDiscoveryRunning {
			[Register ("isDiscoveryRunning", "()Z", "GetIsDiscoveryRunningHandler")]
			get {
				// Signature ()Z means no arguments and a Java boolean result; the boolean invoke
				// returns a plain value, so there is no reference to release.
				const string __id = "isDiscoveryRunning.()Z";
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}
#pragma warning restore 0169

		static Delegate GetIsPairingInProcessHandler ()
		{
			if (cb_isPairingInProcess == null)
				cb_isPairingInProcess = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsPairingInProcess);
			return cb_isPairingInProcess;
		}

		static bool n_IsPairingInProcess (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsPairingInProcess;
		}

#pragma warning disable 0169
		/// <summary>
		/// Same shape as IsDiscoveryRunning, bound to isPairingInProcess through the same kind of
		/// key and handler.
		/// </summary>
		public virtual unsafe bool IsPairingInProcess {
			[Register ("isPairingInProcess", "()Z", "GetIsPairingInProcessHandler")]
			get {
				const string __id = "isPairingInProcess.()Z";
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}
#pragma warning restore 0169

		static Delegate GetGetPairedDevicesHandler ()
		{
			if (cb_getPairedDevices == null)
				cb_getPairedDevices = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPairedDevices);
			return cb_getPairedDevices;
		}

		static IntPtr n_GetPairedDevices (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// JavaList.ToLocalJniHandle turns the managed list from PairedDevices into a
			// java.util.List local reference that Java receives as the return value.
			return global::Android.Runtime.JavaList<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo>.ToLocalJniHandle (__this.PairedDevices);
		}

#pragma warning disable 0169
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> PairedDevices {
			[Register ("getPairedDevices", "()Ljava/util/List;", "GetGetPairedDevicesHandler")]
			get {
				const string __id = "getPairedDevices.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// FromJniHandle wraps the returned java.util.List handle as an IList of
				// paired-device interfaces and takes ownership of the local reference.
				return global::Android.Runtime.JavaList<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
#pragma warning restore 0169

		static Delegate GetAbortPairingHandler ()
		{
			if (cb_abortPairing == null)
				cb_abortPairing = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_AbortPairing);
			return cb_abortPairing;
		}

		static void n_AbortPairing (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.AbortPairing ();
		}

		/// <summary>
		/// Signature ()V: no arguments and no result, so the void invoke gets null for its argument
		/// array.
		/// </summary>
		[Register ("abortPairing", "()V", "GetAbortPairingHandler")]
		public virtual unsafe void AbortPairing ()
		{
			const string __id = "abortPairing.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate GetCreateRemoteControl_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Listener_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Handler ()
		{
			if (cb_createRemoteControl_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Listener_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ == null)
				cb_createRemoteControl_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Listener_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_CreateRemoteControl_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Listener_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_);
			return cb_createRemoteControl_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Listener_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_;
		}

		/// <summary>
		/// The Java caller's listener, left and right device handles arrive in that order after the
		/// receiver.
		/// </summary>
		static IntPtr n_CreateRemoteControl_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Listener_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener, IntPtr native_leftDevice, IntPtr native_rightDevice)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Each handle is wrapped with DoNotTransfer since Java still owns it; a zero handle
			// gives null from GetObject, and the ! only quiets nullable warnings.
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListener listener = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListener> (native_listener, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo leftDevice = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (native_leftDevice, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo rightDevice = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (native_rightDevice, JniHandleOwnership.DoNotTransfer)!;
			// The override's result is turned into a new local reference for Java to receive.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.CreateRemoteControl (listener, leftDevice, rightDevice));
			return __ret;
		}

		[Register ("createRemoteControl", "(Lcom/norlebex/mobilesdk/chiavenna/RemoteControl$Listener;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;)Lcom/norlebex/mobilesdk/chiavenna/RemoteControl;", "GetCreateRemoteControl_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Listener_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Handler")]
		public virtual unsafe global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl CreateRemoteControl (global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListener? listener, global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo? leftDevice, global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo? rightDevice)
		{
			const string __id = "createRemoteControl.(Lcom/norlebex/mobilesdk/chiavenna/RemoteControl$Listener;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;)Lcom/norlebex/mobilesdk/chiavenna/RemoteControl;";
			// stackalloc reserves exactly three argument slots on the stack, in Java parameter
			// order: listener, left device, right device; the pointer use is why the method is
			// unsafe.
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			// A null argument becomes a zero handle, which Java sees as null; otherwise the object
			// must be a Java.Lang.Object peer, since the cast throws InvalidCastException for any
			// other implementation of the interface.
			__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
			__args [1] = new JniArgumentValue ((leftDevice == null) ? IntPtr.Zero : ((global::Java.Lang.Object) leftDevice).Handle);
			__args [2] = new JniArgumentValue ((rightDevice == null) ? IntPtr.Zero : ((global::Java.Lang.Object) rightDevice).Handle);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// TransferLocalRef gives the returned local reference to the wrapper that GetObject
			// finds or creates for IRemoteControl.
			return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna.internal']/class[@name='SdkApiImpl']/method[@name='get' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.os.Handler'] and parameter[3][@type='java.lang.Boolean']]"
		[Register ("get", "(Landroid/content/Context;Landroid/os/Handler;Ljava/lang/Boolean;)Lcom/norlebex/mobilesdk/chiavenna/internal/SdkApiImpl;", "")]
		public static unsafe global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl Get (global::Android.Content.Context? context, global::Android.OS.Handler? handler, global::Java.Lang.Boolean? useWhiteList)
		{
			// Static factory bound to the Java static get method, registered with an empty handler
			// name, so there is no inbound path, only a call out to Java. useWhiteList is a boxed
			// Java Boolean, so null, false and true are three distinct inputs.
			const string __id = "get.(Landroid/content/Context;Landroid/os/Handler;Ljava/lang/Boolean;)Lcom/norlebex/mobilesdk/chiavenna/internal/SdkApiImpl;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			__args [1] = new JniArgumentValue ((handler == null) ? IntPtr.Zero : ((global::Java.Lang.Object) handler).Handle);
			__args [2] = new JniArgumentValue ((useWhiteList == null) ? IntPtr.Zero : ((global::Java.Lang.Object) useWhiteList).Handle);
			// StaticMethods invokes on the Java class with no receiver object.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// The Java result is wrapped as SdkApiImpl, which the protected constructor makes
			// possible, with the local reference handed to the wrapper.
			return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		static Delegate GetIsBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Handler ()
		{
			if (cb_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ == null)
				cb_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_IsBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_);
			return cb_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_;
		}

		/// <summary>
		/// Inbound path for the overload taking two discovery results; the handles map to resultA
		/// and resultB in the order Java passed them.
		/// </summary>
		static bool n_IsBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ (IntPtr jnienv, IntPtr native__this, IntPtr native_resultA, IntPtr native_resultB)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResult resultA = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResult> (native_resultA, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResult resultB = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResult> (native_resultB, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.IsBinauralSystem (resultA, resultB);
			return __ret;
		}

#pragma warning disable 0169
		/// <summary>
		/// One of two isBinauralSystem overloads; each has its own key, handler and cached
		/// delegate, and both return a Java boolean.
		/// </summary>
		[Register ("isBinauralSystem", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult;)Z", "GetIsBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Handler")]
		public virtual unsafe bool IsBinauralSystem (global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResult resultA, global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResult resultB)
		{
			const string __id = "isBinauralSystem.(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult;)Z";
			// Two slots, resultA then resultB; the order must match the Java signature.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((resultA == null) ? IntPtr.Zero : ((global::Java.Lang.Object) resultA).Handle);
			__args [1] = new JniArgumentValue ((resultB == null) ? IntPtr.Zero : ((global::Java.Lang.Object) resultB).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			return __rm;
		}
#pragma warning restore 0169

		static Delegate GetIsBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Handler ()
		{
			if (cb_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ == null)
				cb_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_IsBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_);
			return cb_isBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_;
		}

		/// <summary>
		/// Inbound path for the paired-device overload, mirroring the discovery-result one above.
		/// </summary>
		static bool n_IsBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_deviceA, IntPtr native_deviceB)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo deviceA = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (native_deviceA, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo deviceB = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (native_deviceB, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.IsBinauralSystem (deviceA, deviceB);
			return __ret;
		}

#pragma warning disable 0169
		/// <summary>
		/// The C# overload picked at compile time, by argument type, decides which Java
		/// isBinauralSystem runs.
		/// </summary>
		[Register ("isBinauralSystem", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;)Z", "GetIsBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Handler")]
		public virtual unsafe bool IsBinauralSystem (global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo deviceA, global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo deviceB)
		{
			const string __id = "isBinauralSystem.(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;)Z";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((deviceA == null) ? IntPtr.Zero : ((global::Java.Lang.Object) deviceA).Handle);
			__args [1] = new JniArgumentValue ((deviceB == null) ? IntPtr.Zero : ((global::Java.Lang.Object) deviceB).Handle);
				// Both overloads read the Java boolean result straight back, with no reference to
				// release.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			return __rm;
		}
#pragma warning restore 0169

		static Delegate GetRemoveAllPairingsHandler ()
		{
			if (cb_removeAllPairings == null)
				cb_removeAllPairings = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_RemoveAllPairings);
			return cb_removeAllPairings;
		}

		/// <summary>
		/// Inbound call with no arguments beyond the receiver, forwarded to the virtual
		/// RemoveAllPairings.
		/// </summary>
		static void n_RemoveAllPairings (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.RemoveAllPairings ();
		}

		[Register ("removeAllPairings", "()V", "GetRemoveAllPairingsHandler")]
		public virtual unsafe void RemoveAllPairings ()
		{
			// No arguments and no result, so null is passed as the argument array.
			const string __id = "removeAllPairings.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate GetRemovePairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Handler ()
		{
			if (cb_removePairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ == null)
				cb_removePairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemovePairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_);
			return cb_removePairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_;
		}

		static void n_RemovePairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_deviceInfo)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The one paired-device handle is wrapped without taking ownership before the override
			// is called.
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo deviceInfo = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (native_deviceInfo, JniHandleOwnership.DoNotTransfer)!;
			__this.RemovePairing (deviceInfo);
		}

		[Register ("removePairing", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;)V", "GetRemovePairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Handler")]
		public virtual unsafe void RemovePairing (global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo deviceInfo)
		{
			// One slot for the paired-device record; a null deviceInfo becomes Java null.
			const string __id = "removePairing.(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((deviceInfo == null) ? IntPtr.Zero : ((global::Java.Lang.Object) deviceInfo).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate GetStartDiscovery_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryCallback_Handler ()
		{
			if (cb_startDiscovery_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryCallback_ == null)
				cb_startDiscovery_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_StartDiscovery_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryCallback_);
			return cb_startDiscovery_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryCallback_;
		}

		static void n_StartDiscovery_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native__callback)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Java callback is wrapped as a discovery-callback interface so a managed override
			// receives it through that interface.
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryCallback callback = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryCallback> (native__callback, JniHandleOwnership.DoNotTransfer)!;
			__this.StartDiscovery (callback);
		}

		[Register ("startDiscovery", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryCallback;)V", "GetStartDiscovery_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryCallback_Handler")]
		public virtual unsafe void StartDiscovery (global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryCallback callback)
		{
			// Hands the callback to the Java startDiscovery call; how and when it is called back
			// is decided by the Java implementation.
			const string __id = "startDiscovery.(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryCallback;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate GetStartPairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairingCallback_Handler ()
		{
			if (cb_startPairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairingCallback_ == null)
				cb_startPairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairingCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_StartPairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairingCallback_);
			return cb_startPairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairingCallback_;
		}

		static void n_StartPairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairingCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_result, IntPtr native__callback)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResult result = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResult> (native_result, JniHandleOwnership.DoNotTransfer)!;
			// The result and callback handles are wrapped in order; the callback is exposed
			// through the internal pairing-callback interface.
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInternalPairingCallback callback = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInternalPairingCallback> (native__callback, JniHandleOwnership.DoNotTransfer)!;
			__this.StartPairing (result, callback);
		}

		[Register ("startPairing", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairingCallback;)V", "GetStartPairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairingCallback_Handler")]
		public virtual unsafe void StartPairing (global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResult result, global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInternalPairingCallback callback)
		{
			const string __id = "startPairing.(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairingCallback;)V";
			// Two slots: the discovery result first, then the pairing callback, matching the Java
			// signature.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((result == null) ? IntPtr.Zero : ((global::Java.Lang.Object) result).Handle);
			__args [1] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate GetStopDiscoveryHandler ()
		{
			if (cb_stopDiscovery == null)
				cb_stopDiscovery = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StopDiscovery);
			return cb_stopDiscovery;
		}

		static void n_StopDiscovery (IntPtr jnienv, IntPtr native__this)
		{
			// Inbound stopDiscovery forwards to the virtual StopDiscovery on the managed peer.
			global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.StopDiscovery ();
		}

		[Register ("stopDiscovery", "()V", "GetStopDiscoveryHandler")]
		public virtual unsafe void StopDiscovery ()
		{
			// Same no-argument void call as abortPairing and removeAllPairings, bound to
			// stopDiscovery.
			const string __id = "stopDiscovery.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		/// <summary>
		/// Shared per-class table that ties the JNI class name to this managed type and caches
		/// class, method and field lookups for every call above; being static readonly, it is set
		/// during type initialization, before any member here can use it.
		/// </summary>
		internal static new readonly JniPeerMembers _members = new XAPeerMembers ("com/norlebex/mobilesdk/chiavenna/internal/SdkApiImpl", typeof (SdkApiImpl));
	}
}
