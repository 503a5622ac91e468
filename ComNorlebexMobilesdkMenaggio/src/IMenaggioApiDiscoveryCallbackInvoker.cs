/*
 * Lets managed code hold and call a Java object that implements the SDK's DiscoveryCallback
 * interface, and lets Java call back into managed implementations of the same interface. Calls
 * from managed code go through the three On* methods. Each looks up a JNI method ID on the
 * object's runtime class once, caches it on the instance, and invokes it with the single result
 * argument. Calls from Java arrive at the static n_* methods, reached through delegates that the
 * Get*Handler methods build and cache; these turn the raw handles back into managed peers and
 * forward to the interface method. The constructor must validate the handle and capture class_ref
 * before any call, and Dispose releases that class reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Norlebex.Mobilesdk.Menaggio {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='SdkApi.DiscoveryCallback']"
	[Register ("com/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryCallback", DoNotGenerateAcw=true)]
	internal class IMenaggioApiDiscoveryCallbackInvoker : global::Java.Lang.Object, IMenaggioApiDiscoveryCallback {
		/// <summary>
		/// Global reference to the concrete Java class of the wrapped instance, not the interface,
		/// and every method ID is resolved against it. It stays valid across JNI frames until
		/// Dispose deletes it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Class handle of the Java interface itself, taken from the shared _members; Validate
		/// tests incoming instances against it.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Tells the base object which Java class this peer stands for: the runtime class captured
		/// in the constructor, paired with the managed type recorded in _members below.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public static IMenaggioApiDiscoveryCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IMenaggioApiDiscoveryCallback> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base constructor call, so a handle whose object does not implement the
		/// interface is rejected with an InvalidCastException naming both types before the base
		/// takes ownership of it or any class lookup is done.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.norlebex.mobilesdk.chiavenna.SdkApi.DiscoveryCallback"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The check avoids deleting a reference that was never made, and zeroing afterwards
			// means a second Dispose skips the delete instead of freeing the same global reference
			// twice.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IMenaggioApiDiscoveryCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only in the current JNI
			// frame. It is promoted to a global one for later calls, and the local one is freed at
			// once so it does not hold a local reference slot.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached marshaling delegate for the Java-to-managed call; it stays null until the handler
		/// is first requested.
		/// </summary>
		static Delegate cb_onDeviceButtonPressed_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate on first use and returns the same instance afterwards;
		/// JNINativeWrapper.CreateDelegate wraps the static n_ method so it can be handed to JNI as
		/// a native method.
		/// </summary>
		static Delegate GetOnDeviceButtonPressed_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Handler ()
		{
			if (cb_onDeviceButtonPressed_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ == null)
				cb_onDeviceButtonPressed_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnDeviceButtonPressed_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_);
			return cb_onDeviceButtonPressed_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_;
		}

		/// <summary>
		/// Entry point for Java: native__this is the Java object being called and native_result its
		/// argument. DoNotTransfer leaves both references owned by the Java caller, so the wrappers
		/// created here must not free them.
		/// </summary>
		static void n_OnDeviceButtonPressed_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ (IntPtr jnienv, IntPtr native__this, IntPtr native_result)
		{
			IMenaggioApiDiscoveryCallback __this = global::Java.Lang.Object.GetObject<IMenaggioApiDiscoveryCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			IMenaggioApiDiscoveryResult result = global::Java.Lang.Object.GetObject<IMenaggioApiDiscoveryResult> (native_result, JniHandleOwnership.DoNotTransfer);
			__this.OnDeviceButtonPressed (result);
		}
#pragma warning restore 0169

		/// <summary>
		/// Zero means the ID has not been looked up yet; after the first call it is reused for the
		/// life of this instance.
		/// </summary>
		IntPtr id_onDeviceButtonPressed_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_;
		public unsafe void OnDeviceButtonPressed (IMenaggioApiDiscoveryResult result)
		{
			// The signature string names one DiscoveryResult parameter and a void return, and it
			// must match the Java declaration exactly for the lookup to succeed.
			if (id_onDeviceButtonPressed_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ == IntPtr.Zero)
				id_onDeviceButtonPressed_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ = JNIEnv.GetMethodID (class_ref, "onDeviceButtonPressed", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult;)V");
			// The argument array lives on the stack only for the duration of the call, with one
			// slot for the single parameter.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (result);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onDeviceButtonPressed_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_, __args);
		}

		static Delegate cb_onDeviceDisappeared_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_;
#pragma warning disable 0169
		static Delegate GetOnDeviceDisappeared_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Handler ()
		{
			if (cb_onDeviceDisappeared_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ == null)
				cb_onDeviceDisappeared_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnDeviceDisappeared_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_);
			return cb_onDeviceDisappeared_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_;
		}

		/// <summary>
		/// Forwards a Java call to OnDeviceDisappeared on the managed peer, with the same reference
		/// handling as the button-pressed entry point.
		/// </summary>
		static void n_OnDeviceDisappeared_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ (IntPtr jnienv, IntPtr native__this, IntPtr native_result)
		{
			IMenaggioApiDiscoveryCallback __this = global::Java.Lang.Object.GetObject<IMenaggioApiDiscoveryCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			IMenaggioApiDiscoveryResult result = global::Java.Lang.Object.GetObject<IMenaggioApiDiscoveryResult> (native_result, JniHandleOwnership.DoNotTransfer);
			__this.OnDeviceDisappeared (result);
		}
#pragma warning restore 0169

		IntPtr id_onDeviceDisappeared_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_;
		/// <summary>
		/// Managed-to-Java call with the same lazy lookup, caching and argument packing as
		/// OnDeviceButtonPressed.
		/// </summary>
		public unsafe void OnDeviceDisappeared (IMenaggioApiDiscoveryResult result)
		{
			if (id_onDeviceDisappeared_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ == IntPtr.Zero)
				id_onDeviceDisappeared_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ = JNIEnv.GetMethodID (class_ref, "onDeviceDisappeared", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (result);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onDeviceDisappeared_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_, __args);
		}

		static Delegate cb_onDeviceDiscovered_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_;
#pragma warning disable 0169
		static Delegate GetOnDeviceDiscovered_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Handler ()
		{
			if (cb_onDeviceDiscovered_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ == null)
				cb_onDeviceDiscovered_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnDeviceDiscovered_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_);
			return cb_onDeviceDiscovered_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_;
		}

		/// <summary>
		/// Forwards a Java call to OnDeviceDiscovered on the managed peer, borrowing both
		/// references without taking ownership.
		/// </summary>
		static void n_OnDeviceDiscovered_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ (IntPtr jnienv, IntPtr native__this, IntPtr native_result)
		{
			IMenaggioApiDiscoveryCallback __this = global::Java.Lang.Object.GetObject<IMenaggioApiDiscoveryCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			IMenaggioApiDiscoveryResult result = global::Java.Lang.Object.GetObject<IMenaggioApiDiscoveryResult> (native_result, JniHandleOwnership.DoNotTransfer);
			__this.OnDeviceDiscovered (result);
		}
#pragma warning restore 0169

		IntPtr id_onDeviceDiscovered_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_;
		/// <summary>
		/// Calls the Java onDeviceDiscovered method with the result, resolving and caching its
		/// method ID on first use.
		/// </summary>
		public unsafe void OnDeviceDiscovered (IMenaggioApiDiscoveryResult result)
		{
			if (id_onDeviceDiscovered_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ == IntPtr.Zero)
				id_onDeviceDiscovered_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_ = JNIEnv.GetMethodID (class_ref, "onDeviceDiscovered", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (result);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onDeviceDiscovered_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_, __args);
		}

		/// <summary>
		/// Binds the JNI name of the interface to this invoker type, and java_class_ref,
		/// JniPeerMembers and ThresholdType all read from it. Being static readonly, it is built
		/// once when the class is first used.
		/// </summary>
		internal static readonly JniPeerMembers _members = new JniPeerMembers ("com/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryCallback", typeof (IMenaggioApiDiscoveryCallbackInvoker));
	}
}
