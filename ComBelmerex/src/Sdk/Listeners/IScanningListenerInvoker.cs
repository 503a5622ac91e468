/*
 * Connects the Java interface com.belmerex.sdk.listeners.IScanningListener with .NET in both
 * directions. IScanningListenerInvoker wraps a Java object that implements the interface, so a
 * managed call to HearingAidPairDiscovered, HearingAidRemoved or ScanningUpdated reaches the Java
 * method through JNI. Its static n_ methods take calls coming from Java and forward them to the
 * managed IScanningListener behind the Java handle. IScanningListenerImplementor goes the other
 * way: Java calls its three methods, and each raises the matching .NET EventHandler with the
 * stored sender and an EventArgs holding the single argument. The wrapped object's Java class
 * reference is held from construction until Dispose, and each method ID is looked up on first use
 * and then reused.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Belmerex.Sdk.Listeners {
	/// <summary>
	/// DoNotGenerateAcw set to true means no Java callable wrapper is produced for this type; it
	/// only stands in for Java objects that already exist.
	/// </summary>
	[global::Android.Runtime.Register ("com/belmerex/sdk/listeners/IScanningListener", DoNotGenerateAcw=true)]
	internal class IScanningListenerInvoker : global::Java.Lang.Object, global::Com.Belmerex.Sdk.Listeners.IScanningListener {
		/// <summary>
		/// Global reference to the runtime Java class of the wrapped object, taken in the
		/// constructor; the method IDs are resolved against it, and Dispose deletes it.
		/// </summary>
		nint class_ref;

		/// <summary>
		/// The interface's own Java class, taken from _members and used by Validate; it differs
		/// from class_ref, which is the class of the wrapped instance.
		/// </summary>
		static nint java_class_ref => _members.JniPeerType.PeerReference.Handle;

		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		protected override nint ThresholdClass => class_ref;

		protected override global::System.Type ThresholdType => _members.ManagedPeerType;

		public static new global::Com.Belmerex.Sdk.Listeners.IScanningListener? GetObject (nint handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IScanningListener> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor takes the handle, so an object whose Java class does
		/// not implement the interface is refused with an InvalidCastException naming both classes
		/// instead of being wrapped.
		/// </summary>
		static nint Validate (nint handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle),
						"com.belmerex.sdk.listeners.IScanningListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// class_ref is zeroed after deletion, so a second Dispose call does not delete the
			// same global reference twice.
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IScanningListenerInvoker (nint handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only during this call, so it
			// is promoted to a global one kept in class_ref, and the local one is freed at once.
			nint __class_ref = global::Android.Runtime.JNIEnv.GetObjectClass (Handle);
			class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (__class_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (__class_ref);
		}

		/// <summary>
		/// Delegate for the Java-to-.NET callback, shared by every instance and created by the
		/// getter below on its first call; later calls return the same delegate.
		/// </summary>
		static Delegate? cb_hearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_;
#pragma warning disable 0169
		static Delegate GetHearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_Handler ()
		{
			if (cb_hearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_ is null)
				cb_hearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_ = JNINativeWrapper.CreateDelegate ((Action<nint, nint, nint>) n_HearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_);
			return cb_hearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_;
		}

		/// <summary>
		/// Entry point for Java: finds the managed object behind native__this and the managed peer
		/// of the argument without taking ownership of either JNI reference, then calls the
		/// interface method on that object.
		/// </summary>
		static void n_HearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_ (nint jnienv, nint native__this, nint native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IScanningListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidPair> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.HearingAidPairDiscovered (p0);
		}
#pragma warning restore 0169

		IntPtr id_hearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_;
		/// <summary>
		/// The method ID is looked up by name and JNI signature on the first call and cached in the
		/// field above; the single argument goes in a one-element JValue array on the stack, which
		/// is why the method is unsafe.
		/// </summary>
		public unsafe void HearingAidPairDiscovered (global::Com.Belmerex.Sdk.Modules.HearingAidPair p0)
		{
			if (id_hearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_ == IntPtr.Zero)
				id_hearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_ = JNIEnv.GetMethodID (class_ref, "hearingAidPairDiscovered", "(Lcom/belmerex/sdk/modules/HearingAidPair;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_hearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_, __args);
		}

		/// <summary>
		/// Same pattern as the pair-discovered callback, for hearingAidRemoved with a HearingAid
		/// argument.
		/// </summary>
		static Delegate? cb_hearingAidRemoved_Lcom_belmerex_sdk_modules_HearingAid_;
#pragma warning disable 0169
		static Delegate GetHearingAidRemoved_Lcom_belmerex_sdk_modules_HearingAid_Handler ()
		{
			if (cb_hearingAidRemoved_Lcom_belmerex_sdk_modules_HearingAid_ is null)
				cb_hearingAidRemoved_Lcom_belmerex_sdk_modules_HearingAid_ = JNINativeWrapper.CreateDelegate ((Action<nint, nint, nint>) n_HearingAidRemoved_Lcom_belmerex_sdk_modules_HearingAid_);
			return cb_hearingAidRemoved_Lcom_belmerex_sdk_modules_HearingAid_;
		}

		static void n_HearingAidRemoved_Lcom_belmerex_sdk_modules_HearingAid_ (nint jnienv, nint native__this, nint native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IScanningListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAid> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.HearingAidRemoved (p0);
		}
#pragma warning restore 0169

		IntPtr id_hearingAidRemoved_Lcom_belmerex_sdk_modules_HearingAid_;
		public unsafe void HearingAidRemoved (global::Com.Belmerex.Sdk.Modules.HearingAid p0)
		{
			if (id_hearingAidRemoved_Lcom_belmerex_sdk_modules_HearingAid_ == IntPtr.Zero)
				id_hearingAidRemoved_Lcom_belmerex_sdk_modules_HearingAid_ = JNIEnv.GetMethodID (class_ref, "hearingAidRemoved", "(Lcom/belmerex/sdk/modules/HearingAid;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_hearingAidRemoved_Lcom_belmerex_sdk_modules_HearingAid_, __args);
		}

		/// <summary>
		/// Same pattern again, for scanningUpdated with a ScanningState argument.
		/// </summary>
		static Delegate? cb_scanningUpdated_Lcom_belmerex_sdk_modules_ScanningState_;
#pragma warning disable 0169
		static Delegate GetScanningUpdated_Lcom_belmerex_sdk_modules_ScanningState_Handler ()
		{
			if (cb_scanningUpdated_Lcom_belmerex_sdk_modules_ScanningState_ is null)
				cb_scanningUpdated_Lcom_belmerex_sdk_modules_ScanningState_ = JNINativeWrapper.CreateDelegate ((Action<nint, nint, nint>) n_ScanningUpdated_Lcom_belmerex_sdk_modules_ScanningState_);
			return cb_scanningUpdated_Lcom_belmerex_sdk_modules_ScanningState_;
		}

		static void n_ScanningUpdated_Lcom_belmerex_sdk_modules_ScanningState_ (nint jnienv, nint native__this, nint native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IScanningListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.ScanningState> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.ScanningUpdated (p0);
		}
#pragma warning restore 0169

		IntPtr id_scanningUpdated_Lcom_belmerex_sdk_modules_ScanningState_;
		public unsafe void ScanningUpdated (global::Com.Belmerex.Sdk.Modules.ScanningState p0)
		{
			if (id_scanningUpdated_Lcom_belmerex_sdk_modules_ScanningState_ == IntPtr.Zero)
				id_scanningUpdated_Lcom_belmerex_sdk_modules_ScanningState_ = JNIEnv.GetMethodID (class_ref, "scanningUpdated", "(Lcom/belmerex/sdk/modules/ScanningState;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_scanningUpdated_Lcom_belmerex_sdk_modules_ScanningState_, __args);
		}

		/// <summary>
		/// Binds the Java interface name to this invoker type; java_class_ref, JniPeerMembers and
		/// ThresholdType all read from it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new JniPeerMembers ("com/belmerex/sdk/listeners/IScanningListener", typeof (IScanningListenerInvoker));
	}

	/// <summary>
	/// Carries the HearingAidPairDiscovered argument to handlers subscribed through
	/// IScanningListenerImplementor; the value is fixed at construction.
	/// </summary>
	public class HearingAidPairDiscoveredEventArgs : global::System.EventArgs {
		public HearingAidPairDiscoveredEventArgs (global::Com.Belmerex.Sdk.Modules.HearingAidPair p0)
		{
			this.p0 = p0;
		}

		global::Com.Belmerex.Sdk.Modules.HearingAidPair p0;
		public global::Com.Belmerex.Sdk.Modules.HearingAidPair P0 {
			get { return p0; }
		}
	}

	public class HearingAidRemovedEventArgs : global::System.EventArgs {
		public HearingAidRemovedEventArgs (global::Com.Belmerex.Sdk.Modules.HearingAid p0)
		{
			this.p0 = p0;
		}

		global::Com.Belmerex.Sdk.Modules.HearingAid p0;
		public global::Com.Belmerex.Sdk.Modules.HearingAid P0 {
			get { return p0; }
		}
	}

	public class ScanningUpdatedEventArgs : global::System.EventArgs {
		public ScanningUpdatedEventArgs (global::Com.Belmerex.Sdk.Modules.ScanningState p0)
		{
			this.p0 = p0;
		}

		global::Com.Belmerex.Sdk.Modules.ScanningState p0;
		public global::Com.Belmerex.Sdk.Modules.ScanningState P0 {
			get { return p0; }
		}
	}

	/// <summary>
	/// Java-visible class registered under its mono/ name; Java code holding it as an
	/// IScanningListener calls the three methods below, each of which turns the call into a .NET
	/// event.
	/// </summary>
	[global::Android.Runtime.Register ("mono/com/belmerex/sdk/listeners/IScanningListenerImplementor")]
	internal sealed class IScanningListenerImplementor : global::Java.Lang.Object, IScanningListener {

		/// <summary>
		/// Passed as the sender of every event this implementor raises.
		/// </summary>
		object sender;

		/// <summary>
		/// StartCreateInstance makes the Java object and hands its local reference to the base
		/// (TransferLocalRef); FinishCreateInstance then runs the no-argument constructor on that
		/// handle.
		/// </summary>
		public IScanningListenerImplementor (object sender) : base (
			global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/belmerex/sdk/listeners/IScanningListenerImplementor", "()V"),
			JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		public global::System.EventHandler<HearingAidPairDiscoveredEventArgs>? HearingAidPairDiscoveredHandler;
		public void HearingAidPairDiscovered (global::Com.Belmerex.Sdk.Modules.HearingAidPair p0)
		{
			// The handler is read into a local first, so an unsubscribe between the null check and
			// the call cannot make it call null; with no subscriber the Java call does nothing.
			var __h = HearingAidPairDiscoveredHandler;
			if (__h != null)
				__h (sender, new HearingAidPairDiscoveredEventArgs (p0));
		}

		public global::System.EventHandler<HearingAidRemovedEventArgs>? HearingAidRemovedHandler;
		public void HearingAidRemoved (global::Com.Belmerex.Sdk.Modules.HearingAid p0)
		{
			var __h = HearingAidRemovedHandler;
			if (__h != null)
				__h (sender, new HearingAidRemovedEventArgs (p0));
		}

		public global::System.EventHandler<ScanningUpdatedEventArgs>? ScanningUpdatedHandler;
		public void ScanningUpdated (global::Com.Belmerex.Sdk.Modules.ScanningState p0)
		{
			var __h = ScanningUpdatedHandler;
			if (__h != null)
				__h (sender, new ScanningUpdatedEventArgs (p0));
		}

		/// <summary>
		/// True when none of the three handlers is set, so callers can tell whether this
		/// implementor still forwards anything.
		/// </summary>
		internal static bool __IsEmpty (IScanningListenerImplementor value)
		{
			return
				value.HearingAidPairDiscoveredHandler == null &&
				value.HearingAidRemovedHandler == null &&
				value.ScanningUpdatedHandler == null;
		}
	}
}
