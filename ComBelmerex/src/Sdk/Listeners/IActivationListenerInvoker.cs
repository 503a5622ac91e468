/*
 * Lets managed code call a Java object that implements
 * com/belmerex/sdk/listeners/IActivationListener, and routes Java calls on that interface to a
 * managed IActivationListener. The constructor checks the handle with Validate and keeps a global
 * reference to the object's runtime class. Each outgoing method looks up its JNI method ID once
 * per instance, packs its arguments into JValue slots and calls into Java. The static
 * Get...Handler methods build delegates over the n_ methods, which convert incoming handles and
 * forward the call to the managed listener; Dispose releases the class reference.
 */
using System;

using Android.Runtime;

namespace Com.Belmerex.Sdk.Listeners
{
	/// <summary>
	/// DoNotGenerateAcw = true means no Java callable wrapper is produced for this class; the
	/// registered name ties it to the existing Java interface.
	/// </summary>
	[Register ("com/belmerex/sdk/listeners/IActivationListener", DoNotGenerateAcw = true)]
	internal class IActivationListenerInvoker : global::Java.Lang.Object, IActivationListener
	{
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("com/belmerex/sdk/listeners/IActivationListener", typeof (IActivationListenerInvoker));

		/// <summary>
		/// Global JNI reference to the runtime class of the wrapped object, set in the constructor
		/// and deleted in Dispose; every method ID is looked up against it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// The static cb_ fields hold one delegate per callback, shared by all instances and
		/// created on first request; the id_ fields cache method IDs per instance and stay zero
		/// until the first outgoing call.
		/// </summary>
		static Delegate cb_controllerActivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_;
		IntPtr id_controllerActivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_;
		static Delegate cb_controllerDeactivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_;
		IntPtr id_controllerDeactivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_;
		static Delegate cb_controllerFailedToActivate_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_;
		IntPtr id_controllerFailedToActivate_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_;

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public static IActivationListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IActivationListener> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base-constructor argument, so a handle whose object does not implement
		/// the interface throws InvalidCastException before any peer is created; the message names
		/// the object's Java class and com.belmerex.sdk.listeners.IActivationListener.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
					JNIEnv.GetClassNameFromInstance (handle), "com.belmerex.sdk.listeners.IActivationListener"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference at most once: zeroing class_ref makes a second
		/// Dispose skip the delete, and base.Dispose runs last.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IActivationListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that lapses with the current JNI frame, so
			// it is promoted to a global one and the local reference is released at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (this.Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Creates the delegate over n_ControllerActivated on the first call and returns the same
		/// instance afterwards; JNINativeWrapper.CreateDelegate wraps it for calls that arrive from
		/// Java.
		/// </summary>
		static Delegate GetControllerActivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Handler ()
		{
			if (cb_controllerActivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_ == null)
				cb_controllerActivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_ControllerActivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_));
			return cb_controllerActivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_;
		}

		/// <summary>
		/// Entry point for a call from Java: both handles are looked up with DoNotTransfer because
		/// the references belong to the JNI caller, then the call goes to the managed listener
		/// behind native__this.
		/// </summary>
		static void n_ControllerActivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<IActivationListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ControllerActivated (p0);
		}

		/// <summary>
		/// Calls the Java controllerActivated method; the descriptor fixes one
		/// IHearingAidController argument and a void return.
		/// </summary>
		public unsafe void ControllerActivated (Com.Belmerex.Blegenericmodule.Ble.IHearingAidController p0)
		{
			if (id_controllerActivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_ == IntPtr.Zero)
				id_controllerActivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_ = JNIEnv.GetMethodID (class_ref, "controllerActivated", "(Lcom/belmerex/blegenericmodule/ble/IHearingAidController;)V");
			JValue* __args = stackalloc JValue [1];
			// A null p0 becomes IntPtr.Zero, which Java receives as null; otherwise p0 must derive
			// from Java.Lang.Object, or the cast throws InvalidCastException.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (this.Handle, id_controllerActivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_, __args);
		}

		static Delegate GetControllerDeactivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_Handler ()
		{
			if (cb_controllerDeactivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_ == null)
				cb_controllerDeactivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr, IntPtr> (n_ControllerDeactivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_));
			return cb_controllerDeactivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_;
		}

		/// <summary>
		/// Works like the activated callback, but also converts a second handle into an SDKError
		/// before forwarding both to ControllerDeactivated.
		/// </summary>
		static void n_ControllerDeactivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<IActivationListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (native_p0, JniHandleOwnership.DoNotTransfer);
			var p1 = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.SDKError> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.ControllerDeactivated (p0, p1);
		}

		public unsafe void ControllerDeactivated (Com.Belmerex.Blegenericmodule.Ble.IHearingAidController p0, Com.Belmerex.Sdk.Modules.SDKError p1)
		{
			if (id_controllerDeactivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_ == IntPtr.Zero)
				id_controllerDeactivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_ = JNIEnv.GetMethodID (class_ref, "controllerDeactivated", "(Lcom/belmerex/blegenericmodule/ble/IHearingAidController;Lcom/belmerex/sdk/modules/SDKError;)V");
			// One JValue slot per Java parameter, in declaration order, controller first and error
			// second; stackalloc keeps the array on the stack for this call only.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : p1.Handle);
			JNIEnv.CallVoidMethod (this.Handle, id_controllerDeactivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_, __args);
		}

		static Delegate GetControllerFailedToActivate_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_Handler ()
		{
			if (cb_controllerFailedToActivate_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_ == null)
				cb_controllerFailedToActivate_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr, IntPtr> (n_ControllerFailedToActivate_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_));
			return cb_controllerFailedToActivate_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_;
		}

		/// <summary>
		/// Forwards controllerFailedToActivate from Java, converting the controller and error
		/// handles without taking ownership of them.
		/// </summary>
		static void n_ControllerFailedToActivate_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<IActivationListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (native_p0, JniHandleOwnership.DoNotTransfer);
			var p1 = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.SDKError> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.ControllerFailedToActivate (p0, p1);
		}

		public unsafe void ControllerFailedToActivate (Com.Belmerex.Blegenericmodule.Ble.IHearingAidController p0, Com.Belmerex.Sdk.Modules.SDKError p1)
		{
			// The method ID is fetched against class_ref, the object's runtime class, and kept for
			// later calls on this instance.
			if (id_controllerFailedToActivate_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_ == IntPtr.Zero)
				id_controllerFailedToActivate_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_ = JNIEnv.GetMethodID (class_ref, "controllerFailedToActivate", "(Lcom/belmerex/blegenericmodule/ble/IHearingAidController;Lcom/belmerex/sdk/modules/SDKError;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : p1.Handle);
			// CallVoidMethod dispatches virtually on this.Handle, so the wrapped Java object's own
			// implementation runs.
			JNIEnv.CallVoidMethod (this.Handle, id_controllerFailedToActivate_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_, __args);
		}
	}
}
