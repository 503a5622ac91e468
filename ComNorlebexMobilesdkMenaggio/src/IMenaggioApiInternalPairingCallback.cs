/*
 * Wraps a Java object that implements the pairing callback interface, so managed code can invoke
 * its abort, failure and success methods through JNI. The constructor checks the handle's type and
 * keeps a global reference to the object's own class. Each managed method resolves its JNI method
 * ID once against that class and then calls it on the wrapped handle. The static n_ methods run
 * the other way: they find the managed object behind an incoming Java handle, wrap any argument as
 * a managed peer, and forward the call.
 */
using System;
using Android.Runtime;

namespace Com.Norlebex.Mobilesdk.Menaggio {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='SdkApi.PairingCallback']"
	[global::Android.Runtime.Register ("com/norlebex/mobilesdk/chiavenna/SdkApi$PairingCallback", DoNotGenerateAcw=true)]
	internal class IMenaggioApiInternalPairingCallbackInvoker : global::Java.Lang.Object, global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInternalPairingCallback {
		/// <summary>
		/// Ties the Java interface name to this invoker; java_class_ref reads the interface's class
		/// handle from it, and JniPeerMembers hands the same table to the base class.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("com/norlebex/mobilesdk/chiavenna/SdkApi$PairingCallback", typeof (IMenaggioApiInternalPairingCallbackInvoker));
		/// <summary>
		/// Global reference to the wrapped object's runtime class. It is set in the constructor and
		/// released in Dispose, and every method ID below is looked up against it.
		/// </summary>
		private IntPtr class_ref;
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
		/// <summary>
		/// Returns the managed peer for a raw handle, typed as the callback interface; transfer
		/// says whether the peer takes over the handle.
		/// </summary>
		public static global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInternalPairingCallback GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInternalPairingCallback> (handle, transfer);
		}
		/// <summary>
		/// Runs inside the base-constructor arguments, so a handle whose object does not implement
		/// the Java interface throws InvalidCastException before any peer exists. The message names
		/// the object's actual Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.norlebex.mobilesdk.chiavenna.SdkApi.PairingCallback"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference at most once: the field is checked before the delete
		/// and zeroed after it, so a repeated Dispose skips the delete.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// GetObjectClass gives a local reference that lives only for the current JNI frame. It is
		/// promoted to a global reference for this wrapper's lifetime, and the local one is freed
		/// at once.
		/// </summary>
		public IMenaggioApiInternalPairingCallbackInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (Handle);
			this.class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onPairingAborted;
#pragma warning disable 0169
		/// <summary>
		/// Creates the JNI-callable delegate for n_OnPairingAborted on the first request and caches
		/// it, so every later request returns the same delegate.
		/// </summary>
		static Delegate GetOnPairingAbortedHandler ()
		{
			if (cb_onPairingAborted == null)
				cb_onPairingAborted = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnPairingAborted);
			return cb_onPairingAborted;
		}

		/// <summary>
		/// Entry from Java: finds the managed object behind native__this without taking ownership
		/// of the handle, then calls its OnPairingAborted.
		/// </summary>
		static void n_OnPairingAborted (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInternalPairingCallback __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInternalPairingCallback> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.OnPairingAborted ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID cache; zero means it has not been looked up yet.
		/// </summary>
		IntPtr id_onPairingAborted;
		/// <summary>
		/// The JNI signature ()V picks the Java overload that takes no arguments and returns
		/// nothing.
		/// </summary>
		public unsafe void OnPairingAborted ()
		{
			if (id_onPairingAborted == IntPtr.Zero)
				id_onPairingAborted = JNIEnv.GetMethodID (class_ref, "onPairingAborted", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onPairingAborted);
		}

		static Delegate cb_onPairingFailed_Lcom_norlebex_mobilesdk_chiavenna_PairingFailedReason_;
#pragma warning disable 0169
		static Delegate GetOnPairingFailed_Lcom_norlebex_mobilesdk_chiavenna_PairingFailedReason_Handler ()
		{
			if (cb_onPairingFailed_Lcom_norlebex_mobilesdk_chiavenna_PairingFailedReason_ == null)
				cb_onPairingFailed_Lcom_norlebex_mobilesdk_chiavenna_PairingFailedReason_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnPairingFailed_Lcom_norlebex_mobilesdk_chiavenna_PairingFailedReason_);
			return cb_onPairingFailed_Lcom_norlebex_mobilesdk_chiavenna_PairingFailedReason_;
		}

		/// <summary>
		/// Both handles stay owned by the Java caller, so both are wrapped with DoNotTransfer. The
		/// reason becomes a managed PairingFailedReason peer before the managed handler runs.
		/// </summary>
		static void n_OnPairingFailed_Lcom_norlebex_mobilesdk_chiavenna_PairingFailedReason_ (IntPtr jnienv, IntPtr native__this, IntPtr native_reason)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInternalPairingCallback __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInternalPairingCallback> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason p0 = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason> (native_reason, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.OnPairingFailed (p0);
		}
#pragma warning restore 0169

		IntPtr id_onPairingFailed_Lcom_norlebex_mobilesdk_chiavenna_PairingFailedReason_;
		public unsafe void OnPairingFailed (global::Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason reason)
		{
			if (id_onPairingFailed_Lcom_norlebex_mobilesdk_chiavenna_PairingFailedReason_ == IntPtr.Zero)
				id_onPairingFailed_Lcom_norlebex_mobilesdk_chiavenna_PairingFailedReason_ = JNIEnv.GetMethodID (class_ref, "onPairingFailed", "(Lcom/norlebex/mobilesdk/chiavenna/PairingFailedReason;)V");
			// A single stack JValue holds the one argument. A null reason is sent as IntPtr.Zero,
			// which Java receives as null.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (reason == null ? IntPtr.Zero : ((global::Java.Lang.Object) reason).Handle);
			JNIEnv.CallVoidMethod (Handle, id_onPairingFailed_Lcom_norlebex_mobilesdk_chiavenna_PairingFailedReason_, __args);
		}

		static Delegate cb_onPairingSuccess_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_;
#pragma warning disable 0169
		static Delegate GetOnPairingSuccess_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Handler ()
		{
			if (cb_onPairingSuccess_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ == null)
				cb_onPairingSuccess_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnPairingSuccess_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_);
			return cb_onPairingSuccess_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_;
		}

		/// <summary>
		/// Same forwarding as the failure path, except the argument is wrapped as the
		/// paired-device-info interface.
		/// </summary>
		static void n_OnPairingSuccess_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_deviceInfo)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInternalPairingCallback __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInternalPairingCallback> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo p0 = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (native_deviceInfo, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.OnPairingSuccess (p0);
		}
#pragma warning restore 0169

		IntPtr id_onPairingSuccess_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_;
		/// <summary>
		/// The signature names the nested PairedDeviceInfo type, with $ separating it from SdkApi.
		/// The device info handle is passed as the argument, or null when the argument is null.
		/// </summary>
		public unsafe void OnPairingSuccess (global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo deviceInfo)
		{
			if (id_onPairingSuccess_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ == IntPtr.Zero)
				id_onPairingSuccess_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_ = JNIEnv.GetMethodID (class_ref, "onPairingSuccess", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (deviceInfo == null ? IntPtr.Zero : ((global::Java.Lang.Object) deviceInfo).Handle);
			JNIEnv.CallVoidMethod (Handle, id_onPairingSuccess_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_, __args);
		}
	}

}
