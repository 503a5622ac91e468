/*
 * Wraps a Java object that implements the hearing aid listener interface so managed code can use
 * it as IHearingAidListener, and routes calls that arrive from Java to a managed implementation.
 * Outbound, each public method looks up and caches a JNI method ID against the wrapped object's
 * class on first use, packs its arguments into a stack buffer of JValue handles (a null argument
 * becomes a zero handle), and makes a void call on the Java object. Inbound, each static n_ method
 * wraps the raw handles it receives without taking ownership and forwards them to the managed
 * listener. Each Get...Handler method builds that entry's delegate once and caches it. The
 * constructor must run first, because it validates the handle and pins the global class reference
 * that every method-ID lookup relies on; Dispose releases that reference.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Belmerex.Sdk.Listeners {

	/// <summary>
	/// Binds this type to the Java interface name. DoNotGenerateAcw stops a Java callable wrapper
	/// class from being produced for it, because it wraps Java instances that already exist rather
	/// than being created from Java.
	/// </summary>
	[global::Android.Runtime.Register ("com/belmerex/sdk/listeners/IHearingAidListener", DoNotGenerateAcw=true)]
	internal class IHearingAidListenerInvoker : Java.Lang.Object, IHearingAidListener {

		/// <summary>
		/// Per-type JNI metadata keyed on the Java interface name. java_class_ref, JniPeerMembers
		/// and ThresholdType all read from this single shared instance.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("com/belmerex/sdk/listeners/IHearingAidListener", typeof (IHearingAidListenerInvoker));

		/// <summary>
		/// Handle of the interface class itself, not the concrete class of any wrapped object.
		/// Validate checks incoming handles against it.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Gives the base class this type's shared metadata, so JNI helpers in Java.Lang.Object
		/// resolve against the listener interface.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the concrete class of the wrapped instance (class_ref) rather than the interface
		/// class. It reads zero once Dispose has cleared the field.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The managed type the metadata was built for, which is the
		/// typeof(IHearingAidListenerInvoker) passed when _members was created.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the runtime class of the wrapped Java object, created in the
		/// constructor. Every GetMethodID call below resolves against it. A global reference is
		/// needed because a local one would become invalid once the JNI frame that created it
		/// returned, and later calls could then no longer use it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the managed peer for a raw handle, typed as the interface. transfer tells the
		/// runtime whether the wrapper takes over the handle's reference or leaves it with the
		/// caller.
		/// </summary>
		public static global::Com.Belmerex.Sdk.Listeners.IHearingAidListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IHearingAidListener>(handle, transfer);
		}

		/// <summary>
		/// Runs inside the constructor's base initializer, before the base class stores the handle.
		/// A handle of the wrong type is therefore rejected before any wrapper adopts it.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			// IsInstanceOf passes when the object's class implements the listener interface. For
			// any other object it fails, and the exception message names the object's actual Java
			// class next to the expected interface name.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.belmerex.sdk.listeners.IHearingAidListener"));
			// Returns the handle unchanged so the check can sit inline in the base(...) argument.
			return handle;
		}

		/// <summary>
		/// Releases the global class reference taken in the constructor, then lets the base class
		/// handle the object's own reference.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			// The zero check makes a repeated Dispose skip the class-reference release, because
			// the field is cleared just below.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			// Clearing the field after the delete means the same global reference is never deleted
			// twice.
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs first. Only if it passes does the base class store the handle with the
		/// given ownership, and only after that can the body read Handle.
		/// </summary>
		public IHearingAidListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns the runtime class of the wrapped instance, which can be any
			// class that implements the interface. It comes back as a local reference.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			// Promoted to a global reference so it stays valid across later calls and JNI frames.
			// The method-ID lookups in every public method use it.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			// Once the global reference exists the local one is not needed. Deleting it now keeps
			// it from holding a slot in the local reference table until the frame ends.
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached delegate for the active-program entry point. Because it is static, one delegate
		/// serves every instance, and the field keeps it reachable once it has been created.
		/// </summary>
		static Delegate cb_hearingAidActiveProgramChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_HearingAidProgram_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate over n_HearingAidActiveProgramChanged on the first request and
		/// returns the cached one afterwards. The Action cast fixes its shape at four pointers: the
		/// JNI environment, the Java this, and the two arguments.
		/// </summary>
		static Delegate GetHearingAidActiveProgramChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_HearingAidProgram_Handler ()
		{
			if (cb_hearingAidActiveProgramChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_HearingAidProgram_ == null)
				cb_hearingAidActiveProgramChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_HearingAidProgram_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_HearingAidActiveProgramChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_HearingAidProgram_);
			return cb_hearingAidActiveProgramChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_HearingAidProgram_;
		}

		/// <summary>
		/// Entry point for a call from Java. Each raw handle becomes a managed wrapper with
		/// DoNotTransfer, so the references stay owned by the Java caller, and the call goes to the
		/// managed object that stands for native__this.
		/// </summary>
		static void n_HearingAidActiveProgramChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_HearingAidProgram_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// __this is resolved as the interface, so the call goes to whichever managed peer is
			// registered for that Java object, which may be a user class and not an invoker.
			global::Com.Belmerex.Sdk.Listeners.IHearingAidListener __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IHearingAidListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.HearingAid p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAid> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.HearingAidProgram p1 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidProgram> (native_p1, JniHandleOwnership.DoNotTransfer);
			// Arguments are forwarded in the order Java supplied them: the hearing aid first, then
			// the program.
			__this.HearingAidActiveProgramChanged (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID, zero until first use. It is resolved lazily because class_ref
		/// exists only after construction.
		/// </summary>
		IntPtr id_hearingAidActiveProgramChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_HearingAidProgram_;
		/// <summary>
		/// Forwards an active-program change to the wrapped Java object. It resolves the method ID
		/// once, packs both handles, and makes a virtual void call.
		/// </summary>
		public unsafe void HearingAidActiveProgramChanged (global::Com.Belmerex.Sdk.Modules.HearingAid p0, global::Com.Belmerex.Sdk.Modules.HearingAidProgram p1)
		{
			// The descriptor must match the Java method exactly: two object parameters of these
			// classes and a void return. Any mismatch makes the lookup fail.
			if (id_hearingAidActiveProgramChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_HearingAidProgram_ == IntPtr.Zero)
				id_hearingAidActiveProgramChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_HearingAidProgram_ = JNIEnv.GetMethodID (class_ref, "hearingAidActiveProgramChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Lcom/belmerex/sdk/modules/HearingAidProgram;)V");
			// Two stack slots, one per Java parameter. They are freed when the method returns, so
			// no heap allocation is made per call.
			JValue* __args = stackalloc JValue [2];
			// A null managed argument goes across as a zero handle, which Java receives as null.
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
			__args [1] = new JValue ((p1 == null) ? IntPtr.Zero : p1.Handle);
			// The call targets this object's handle, not class_ref, and is dispatched virtually,
			// so the concrete class's implementation runs.
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_hearingAidActiveProgramChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_HearingAidProgram_, __args);
		}

		/// <summary>
		/// Delegate cache for the battery-level entry point, following the same create-once pattern
		/// as the active-program one.
		/// </summary>
		static Delegate cb_hearingAidBatteryLevelChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_;
#pragma warning disable 0169
		/// <summary>
		/// Returns the cached battery-level delegate, creating it over
		/// n_HearingAidBatteryLevelChanged on the first request.
		/// </summary>
		static Delegate GetHearingAidBatteryLevelChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_Handler ()
		{
			if (cb_hearingAidBatteryLevelChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_ == null)
				cb_hearingAidBatteryLevelChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_HearingAidBatteryLevelChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_);
			return cb_hearingAidBatteryLevelChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_;
		}

		/// <summary>
		/// Inbound battery-level call. The Java parameter is a boxed java.lang.Integer, so the
		/// managed side receives a Java.Lang.Integer reference rather than an int, and that
		/// reference can be null.
		/// </summary>
		static void n_HearingAidBatteryLevelChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Belmerex.Sdk.Listeners.IHearingAidListener __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IHearingAidListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.HearingAid p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAid> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Wrapped with DoNotTransfer like the hearing aid handle, so the Integer's reference
			// stays with the caller.
			global::Java.Lang.Integer p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.HearingAidBatteryLevelChanged (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the battery-level call, cached per instance after the first lookup.
		/// </summary>
		IntPtr id_hearingAidBatteryLevelChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_;
		/// <summary>
		/// Sends a battery-level change to Java. A null p1 reaches Java as a null Integer, so no
		/// value is sent at all.
		/// </summary>
		public unsafe void HearingAidBatteryLevelChanged (global::Com.Belmerex.Sdk.Modules.HearingAid p0, global::Java.Lang.Integer p1)
		{
			if (id_hearingAidBatteryLevelChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_ == IntPtr.Zero)
				id_hearingAidBatteryLevelChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_ = JNIEnv.GetMethodID (class_ref, "hearingAidBatteryLevelChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Ljava/lang/Integer;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
			// The cast to Java.Lang.Object selects that base type's Handle for the boxed Integer
			// before it is packed.
			__args [1] = new JValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_hearingAidBatteryLevelChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_, __args);
		}

		/// <summary>
		/// Delegate cache for the connection-state entry point. This method has a third parameter,
		/// so its delegate takes five pointers instead of four.
		/// </summary>
		static Delegate cb_hearingAidConnectionStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_ConnectionState_Lcom_belmerex_sdk_modules_SDKError_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the five-pointer delegate on the first request; the Action shape must match
		/// n_HearingAidConnectionStateChanged exactly, or the cast would not compile.
		/// </summary>
		static Delegate GetHearingAidConnectionStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_ConnectionState_Lcom_belmerex_sdk_modules_SDKError_Handler ()
		{
			if (cb_hearingAidConnectionStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_ConnectionState_Lcom_belmerex_sdk_modules_SDKError_ == null)
				cb_hearingAidConnectionStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_ConnectionState_Lcom_belmerex_sdk_modules_SDKError_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_HearingAidConnectionStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_ConnectionState_Lcom_belmerex_sdk_modules_SDKError_);
			return cb_hearingAidConnectionStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_ConnectionState_Lcom_belmerex_sdk_modules_SDKError_;
		}

		/// <summary>
		/// Inbound connection-state call with three Java arguments: the hearing aid, a
		/// ConnectionState and an SDKError.
		/// </summary>
		static void n_HearingAidConnectionStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_ConnectionState_Lcom_belmerex_sdk_modules_SDKError_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Belmerex.Sdk.Listeners.IHearingAidListener __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IHearingAidListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.HearingAid p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAid> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.ConnectionState p1 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.ConnectionState> (native_p1, JniHandleOwnership.DoNotTransfer);
			// The SDKError handle is wrapped through the same GetObject path as the other
			// arguments, without taking ownership.
			global::Com.Belmerex.Sdk.Modules.SDKError p2 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.SDKError> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.HearingAidConnectionStateChanged (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the three-argument connection-state call, cached per instance.
		/// </summary>
		IntPtr id_hearingAidConnectionStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_ConnectionState_Lcom_belmerex_sdk_modules_SDKError_;
		/// <summary>
		/// Sends a connection-state change with an optional SDKError to the wrapped Java object.
		/// </summary>
		public unsafe void HearingAidConnectionStateChanged (global::Com.Belmerex.Sdk.Modules.HearingAid p0, global::Com.Belmerex.Sdk.Modules.ConnectionState p1, global::Com.Belmerex.Sdk.Modules.SDKError p2)
		{
			// The descriptor lists three object parameters in the same order as the JValue slots
			// filled below.
			if (id_hearingAidConnectionStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_ConnectionState_Lcom_belmerex_sdk_modules_SDKError_ == IntPtr.Zero)
				id_hearingAidConnectionStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_ConnectionState_Lcom_belmerex_sdk_modules_SDKError_ = JNIEnv.GetMethodID (class_ref, "hearingAidConnectionStateChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Lcom/belmerex/sdk/modules/ConnectionState;Lcom/belmerex/sdk/modules/SDKError;)V");
			// Three slots, in descriptor order: hearing aid, connection state, error.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
			__args [1] = new JValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// SDKError is packed through its Java.Lang.Throwable handle, which shows it is a
			// Throwable-derived type on the managed side. A null error becomes a zero handle, as
			// the other arguments do.
			__args [2] = new JValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Throwable) p2).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_hearingAidConnectionStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_ConnectionState_Lcom_belmerex_sdk_modules_SDKError_, __args);
		}

		/// <summary>
		/// Delegate cache for the main-volume entry point. Like battery level, it carries a boxed
		/// Integer.
		/// </summary>
		static Delegate cb_hearingAidMainVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_;
#pragma warning disable 0169
		/// <summary>
		/// Returns the cached main-volume delegate, creating it over n_HearingAidMainVolumeChanged
		/// on the first request.
		/// </summary>
		static Delegate GetHearingAidMainVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_Handler ()
		{
			if (cb_hearingAidMainVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_ == null)
				cb_hearingAidMainVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_HearingAidMainVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_);
			return cb_hearingAidMainVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_;
		}

		/// <summary>
		/// Inbound main-volume call. The volume arrives as a Java.Lang.Integer wrapper, not a
		/// primitive.
		/// </summary>
		static void n_HearingAidMainVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Belmerex.Sdk.Listeners.IHearingAidListener __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IHearingAidListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.HearingAid p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAid> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Integer p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.HearingAidMainVolumeChanged (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the main-volume call, looked up against class_ref on first use.
		/// </summary>
		IntPtr id_hearingAidMainVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_;
		/// <summary>
		/// Sends a main-volume change to Java. It has the same shape as the battery-level method
		/// but a different Java method name.
		/// </summary>
		public unsafe void HearingAidMainVolumeChanged (global::Com.Belmerex.Sdk.Modules.HearingAid p0, global::Java.Lang.Integer p1)
		{
			if (id_hearingAidMainVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_ == IntPtr.Zero)
				id_hearingAidMainVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_ = JNIEnv.GetMethodID (class_ref, "hearingAidMainVolumeChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Ljava/lang/Integer;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
			// Boxed Integer handle, or zero for null, reached through the Java.Lang.Object cast.
			__args [1] = new JValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_hearingAidMainVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_, __args);
		}

		/// <summary>
		/// Delegate cache for the main-volume range entry point, whose second argument is an
		/// IntRange.
		/// </summary>
		static Delegate cb_hearingAidMainVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the range delegate once and returns the cached instance on later calls.
		/// </summary>
		static Delegate GetHearingAidMainVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_Handler ()
		{
			if (cb_hearingAidMainVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_ == null)
				cb_hearingAidMainVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_HearingAidMainVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_);
			return cb_hearingAidMainVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_;
		}

		/// <summary>
		/// Inbound main-volume range call. The IntRange handle is wrapped without taking ownership,
		/// like every argument in this file.
		/// </summary>
		static void n_HearingAidMainVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Belmerex.Sdk.Listeners.IHearingAidListener __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IHearingAidListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.HearingAid p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAid> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.IntRange p1 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.IntRange> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.HearingAidMainVolumeRangeChanged (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the main-volume range call, cached per instance.
		/// </summary>
		IntPtr id_hearingAidMainVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_;
		/// <summary>
		/// Sends a main-volume range change. The range object is passed as a Java reference, so its
		/// bounds are read on the Java side and not copied here.
		/// </summary>
		public unsafe void HearingAidMainVolumeRangeChanged (global::Com.Belmerex.Sdk.Modules.HearingAid p0, global::Com.Belmerex.Sdk.Modules.IntRange p1)
		{
			if (id_hearingAidMainVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_ == IntPtr.Zero)
				id_hearingAidMainVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_ = JNIEnv.GetMethodID (class_ref, "hearingAidMainVolumeRangeChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Lcom/belmerex/sdk/modules/IntRange;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
			// IntRange.Handle is used without a cast, as for HearingAid and HearingAidProgram.
			__args [1] = new JValue ((p1 == null) ? IntPtr.Zero : p1.Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_hearingAidMainVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_, __args);
		}

		/// <summary>
		/// Delegate cache for the microphone-mute entry point, which carries a boxed Boolean.
		/// </summary>
		static Delegate cb_hearingAidMicMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_;
#pragma warning disable 0169
		/// <summary>
		/// Returns the cached mic-mute delegate, creating it over n_HearingAidMicMuteChanged on the
		/// first request.
		/// </summary>
		static Delegate GetHearingAidMicMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_Handler ()
		{
			if (cb_hearingAidMicMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_ == null)
				cb_hearingAidMicMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_HearingAidMicMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_);
			return cb_hearingAidMicMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_;
		}

		/// <summary>
		/// Inbound mic-mute call. java.lang.Boolean allows three states on the Java side (true,
		/// false or null), so p1 is a Java.Lang.Boolean reference rather than a bool.
		/// </summary>
		static void n_HearingAidMicMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Belmerex.Sdk.Listeners.IHearingAidListener __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IHearingAidListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.HearingAid p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAid> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Boolean p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.HearingAidMicMuteChanged (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the mic-mute call, cached per instance.
		/// </summary>
		IntPtr id_hearingAidMicMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_;
		/// <summary>
		/// Sends a mic-mute change. Passing null sends a null Boolean, which is distinct from
		/// false.
		/// </summary>
		public unsafe void HearingAidMicMuteChanged (global::Com.Belmerex.Sdk.Modules.HearingAid p0, global::Java.Lang.Boolean p1)
		{
			if (id_hearingAidMicMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_ == IntPtr.Zero)
				id_hearingAidMicMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_ = JNIEnv.GetMethodID (class_ref, "hearingAidMicMuteChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Ljava/lang/Boolean;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
			// The boxed Boolean is reached through the Java.Lang.Object cast, the same as the
			// Integer arguments.
			__args [1] = new JValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_hearingAidMicMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_, __args);
		}

		/// <summary>
		/// Delegate cache for the pairing-state entry point, which has the same three-argument,
		/// five-pointer shape as the connection-state one.
		/// </summary>
		static Delegate cb_hearingAidPairingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_PairingState_Lcom_belmerex_sdk_modules_SDKError_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the pairing-state delegate on the first request and returns the cached one
		/// afterwards.
		/// </summary>
		static Delegate GetHearingAidPairingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_PairingState_Lcom_belmerex_sdk_modules_SDKError_Handler ()
		{
			if (cb_hearingAidPairingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_PairingState_Lcom_belmerex_sdk_modules_SDKError_ == null)
				cb_hearingAidPairingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_PairingState_Lcom_belmerex_sdk_modules_SDKError_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_HearingAidPairingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_PairingState_Lcom_belmerex_sdk_modules_SDKError_);
			return cb_hearingAidPairingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_PairingState_Lcom_belmerex_sdk_modules_SDKError_;
		}

		/// <summary>
		/// Inbound pairing-state call: the hearing aid, a PairingState and an SDKError, each
		/// wrapped without taking ownership.
		/// </summary>
		static void n_HearingAidPairingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_PairingState_Lcom_belmerex_sdk_modules_SDKError_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Belmerex.Sdk.Listeners.IHearingAidListener __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IHearingAidListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.HearingAid p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAid> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.PairingState p1 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.PairingState> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.SDKError p2 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.SDKError> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.HearingAidPairingStateChanged (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the pairing-state call, cached per instance.
		/// </summary>
		IntPtr id_hearingAidPairingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_PairingState_Lcom_belmerex_sdk_modules_SDKError_;
		/// <summary>
		/// Sends a pairing-state change with an optional SDKError. It mirrors the connection-state
		/// method except for the state type and the Java method name.
		/// </summary>
		public unsafe void HearingAidPairingStateChanged (global::Com.Belmerex.Sdk.Modules.HearingAid p0, global::Com.Belmerex.Sdk.Modules.PairingState p1, global::Com.Belmerex.Sdk.Modules.SDKError p2)
		{
			if (id_hearingAidPairingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_PairingState_Lcom_belmerex_sdk_modules_SDKError_ == IntPtr.Zero)
				id_hearingAidPairingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_PairingState_Lcom_belmerex_sdk_modules_SDKError_ = JNIEnv.GetMethodID (class_ref, "hearingAidPairingStateChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Lcom/belmerex/sdk/modules/PairingState;Lcom/belmerex/sdk/modules/SDKError;)V");
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
			__args [1] = new JValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// As in the connection-state call, the error travels through its Throwable handle.
			__args [2] = new JValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Throwable) p2).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_hearingAidPairingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_PairingState_Lcom_belmerex_sdk_modules_SDKError_, __args);
		}

		/// <summary>
		/// Delegate cache for the program-list entry point, whose second argument is a
		/// java.util.List.
		/// </summary>
		static Delegate cb_hearingAidProgramListChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_util_List_;
#pragma warning disable 0169
		/// <summary>
		/// Returns the cached program-list delegate, creating it over
		/// n_HearingAidProgramListChanged on the first request.
		/// </summary>
		static Delegate GetHearingAidProgramListChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_util_List_Handler ()
		{
			if (cb_hearingAidProgramListChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_util_List_ == null)
				cb_hearingAidProgramListChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_HearingAidProgramListChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_util_List_);
			return cb_hearingAidProgramListChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_util_List_;
		}

		/// <summary>
		/// Inbound program-list call. Unlike the other entry points, the list is not wrapped with
		/// GetObject.
		/// </summary>
		static void n_HearingAidProgramListChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Belmerex.Sdk.Listeners.IHearingAidListener __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IHearingAidListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.HearingAid p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAid> (native_p0, JniHandleOwnership.DoNotTransfer);
			// JavaList.FromJniHandle gives an IList<HearingAidProgram> over the incoming
			// java.util.List handle. DoNotTransfer leaves the reference with the caller.
			global::System.Collections.Generic.IList<global::Com.Belmerex.Sdk.Modules.HearingAidProgram> p1 = global::Android.Runtime.JavaList<global::Com.Belmerex.Sdk.Modules.HearingAidProgram>.FromJniHandle (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.HearingAidProgramListChanged (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the program-list call, cached per instance.
		/// </summary>
		IntPtr id_hearingAidProgramListChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_util_List_;
		/// <summary>
		/// Sends a program-list change. This is the only outbound method here that creates a JNI
		/// reference of its own and must release it.
		/// </summary>
		public unsafe void HearingAidProgramListChanged (global::Com.Belmerex.Sdk.Modules.HearingAid p0, global::System.Collections.Generic.IList<global::Com.Belmerex.Sdk.Modules.HearingAidProgram> p1)
		{
			if (id_hearingAidProgramListChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_util_List_ == IntPtr.Zero)
				id_hearingAidProgramListChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "hearingAidProgramListChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Ljava/util/List;)V");
			// ToLocalJniHandle produces a local reference to a Java list for p1. This method owns
			// that reference.
			IntPtr native_p1 = global::Android.Runtime.JavaList<global::Com.Belmerex.Sdk.Modules.HearingAidProgram>.ToLocalJniHandle (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
			// The list handle from above is packed as is, with no null check here, unlike the
			// other arguments.
			__args [1] = new JValue (native_p1);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_hearingAidProgramListChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_util_List_, __args);
			// The delete must come after CallVoidMethod, because Java uses the reference during
			// the call. Without it, each call would leave one more local reference until the JNI
			// frame ends.
			JNIEnv.DeleteLocalRef (native_p1);
		}

		/// <summary>
		/// Delegate cache for the streaming-mute entry point, which carries a boxed Boolean like
		/// mic mute.
		/// </summary>
		static Delegate cb_hearingAidStreamingMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_;
#pragma warning disable 0169
		/// <summary>
		/// Returns the cached streaming-mute delegate, creating it over
		/// n_HearingAidStreamingMuteChanged on the first request.
		/// </summary>
		static Delegate GetHearingAidStreamingMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_Handler ()
		{
			if (cb_hearingAidStreamingMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_ == null)
				cb_hearingAidStreamingMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_HearingAidStreamingMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_);
			return cb_hearingAidStreamingMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_;
		}

		/// <summary>
		/// Inbound streaming-mute call, with a Java.Lang.Boolean that can be null as well as true
		/// or false.
		/// </summary>
		static void n_HearingAidStreamingMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Belmerex.Sdk.Listeners.IHearingAidListener __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IHearingAidListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.HearingAid p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAid> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Boolean p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.HearingAidStreamingMuteChanged (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the streaming-mute call, cached per instance.
		/// </summary>
		IntPtr id_hearingAidStreamingMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_;
		/// <summary>
		/// Sends a streaming-mute change. It has the same argument handling as the mic-mute method.
		/// </summary>
		public unsafe void HearingAidStreamingMuteChanged (global::Com.Belmerex.Sdk.Modules.HearingAid p0, global::Java.Lang.Boolean p1)
		{
			if (id_hearingAidStreamingMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_ == IntPtr.Zero)
				id_hearingAidStreamingMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_ = JNIEnv.GetMethodID (class_ref, "hearingAidStreamingMuteChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Ljava/lang/Boolean;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
			__args [1] = new JValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_hearingAidStreamingMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_, __args);
		}

		/// <summary>
		/// Delegate cache for the streaming-state entry point. Its state type comes from the
		/// blegenericmodule models package, not the sdk modules package.
		/// </summary>
		static Delegate cb_hearingAidStreamingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_blegenericmodule_models_StreamingState_Lcom_belmerex_sdk_modules_SDKError_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the five-pointer streaming-state delegate on the first request and returns the
		/// cached one afterwards.
		/// </summary>
		static Delegate GetHearingAidStreamingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_blegenericmodule_models_StreamingState_Lcom_belmerex_sdk_modules_SDKError_Handler ()
		{
			if (cb_hearingAidStreamingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_blegenericmodule_models_StreamingState_Lcom_belmerex_sdk_modules_SDKError_ == null)
				cb_hearingAidStreamingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_blegenericmodule_models_StreamingState_Lcom_belmerex_sdk_modules_SDKError_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_HearingAidStreamingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_blegenericmodule_models_StreamingState_Lcom_belmerex_sdk_modules_SDKError_);
			return cb_hearingAidStreamingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_blegenericmodule_models_StreamingState_Lcom_belmerex_sdk_modules_SDKError_;
		}

		/// <summary>
		/// Inbound streaming-state call: the hearing aid, a StreamingState and an SDKError.
		/// </summary>
		static void n_HearingAidStreamingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_blegenericmodule_models_StreamingState_Lcom_belmerex_sdk_modules_SDKError_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Belmerex.Sdk.Listeners.IHearingAidListener __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IHearingAidListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.HearingAid p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAid> (native_p0, JniHandleOwnership.DoNotTransfer);
			// StreamingState is wrapped from the models namespace, matching the Java package in
			// this method's descriptor.
			global::Com.Belmerex.Blegenericmodule.Models.StreamingState p1 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingState> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.SDKError p2 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.SDKError> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.HearingAidStreamingStateChanged (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the streaming-state call, cached per instance.
		/// </summary>
		IntPtr id_hearingAidStreamingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_blegenericmodule_models_StreamingState_Lcom_belmerex_sdk_modules_SDKError_;
		/// <summary>
		/// Sends a streaming-state change with an optional SDKError.
		/// </summary>
		public unsafe void HearingAidStreamingStateChanged (global::Com.Belmerex.Sdk.Modules.HearingAid p0, global::Com.Belmerex.Blegenericmodule.Models.StreamingState p1, global::Com.Belmerex.Sdk.Modules.SDKError p2)
		{
			// The descriptor names the blegenericmodule package for the second parameter. It must
			// match the Java declaration for the lookup to succeed.
			if (id_hearingAidStreamingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_blegenericmodule_models_StreamingState_Lcom_belmerex_sdk_modules_SDKError_ == IntPtr.Zero)
				id_hearingAidStreamingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_blegenericmodule_models_StreamingState_Lcom_belmerex_sdk_modules_SDKError_ = JNIEnv.GetMethodID (class_ref, "hearingAidStreamingStateChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Lcom/belmerex/blegenericmodule/models/StreamingState;Lcom/belmerex/sdk/modules/SDKError;)V");
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
			__args [1] = new JValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// The error goes through its Throwable handle, as in the other three-argument calls.
			__args [2] = new JValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Throwable) p2).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_hearingAidStreamingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_blegenericmodule_models_StreamingState_Lcom_belmerex_sdk_modules_SDKError_, __args);
		}

		/// <summary>
		/// Delegate cache for the streaming-volume entry point, which carries a boxed Integer.
		/// </summary>
		static Delegate cb_hearingAidStreamingVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_;
#pragma warning disable 0169
		/// <summary>
		/// Returns the cached streaming-volume delegate, creating it over
		/// n_HearingAidStreamingVolumeChanged on the first request.
		/// </summary>
		static Delegate GetHearingAidStreamingVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_Handler ()
		{
			if (cb_hearingAidStreamingVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_ == null)
				cb_hearingAidStreamingVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_HearingAidStreamingVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_);
			return cb_hearingAidStreamingVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_;
		}

		/// <summary>
		/// Inbound streaming-volume call. The volume arrives as a Java.Lang.Integer reference.
		/// </summary>
		static void n_HearingAidStreamingVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Belmerex.Sdk.Listeners.IHearingAidListener __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IHearingAidListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.HearingAid p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAid> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Integer p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.HearingAidStreamingVolumeChanged (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the streaming-volume call, cached per instance.
		/// </summary>
		IntPtr id_hearingAidStreamingVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_;
		/// <summary>
		/// Sends a streaming-volume change. It has the same shape as the main-volume method.
		/// </summary>
		public unsafe void HearingAidStreamingVolumeChanged (global::Com.Belmerex.Sdk.Modules.HearingAid p0, global::Java.Lang.Integer p1)
		{
			if (id_hearingAidStreamingVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_ == IntPtr.Zero)
				id_hearingAidStreamingVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_ = JNIEnv.GetMethodID (class_ref, "hearingAidStreamingVolumeChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Ljava/lang/Integer;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
			__args [1] = new JValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_hearingAidStreamingVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_, __args);
		}

		/// <summary>
		/// Delegate cache for the streaming-volume range entry point, with an IntRange argument.
		/// </summary>
		static Delegate cb_hearingAidStreamingVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the streaming-range delegate once and returns the cached instance afterwards.
		/// </summary>
		static Delegate GetHearingAidStreamingVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_Handler ()
		{
			if (cb_hearingAidStreamingVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_ == null)
				cb_hearingAidStreamingVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_HearingAidStreamingVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_);
			return cb_hearingAidStreamingVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_;
		}

		/// <summary>
		/// Inbound streaming-volume range call. Both handles are wrapped without taking ownership.
		/// </summary>
		static void n_HearingAidStreamingVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Belmerex.Sdk.Listeners.IHearingAidListener __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IHearingAidListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.HearingAid p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAid> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.IntRange p1 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.IntRange> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.HearingAidStreamingVolumeRangeChanged (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the streaming-volume range call, cached per instance.
		/// </summary>
		IntPtr id_hearingAidStreamingVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_;
		/// <summary>
		/// Sends a streaming-volume range change. It mirrors the main-volume range method.
		/// </summary>
		public unsafe void HearingAidStreamingVolumeRangeChanged (global::Com.Belmerex.Sdk.Modules.HearingAid p0, global::Com.Belmerex.Sdk.Modules.IntRange p1)
		{
			if (id_hearingAidStreamingVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_ == IntPtr.Zero)
				id_hearingAidStreamingVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_ = JNIEnv.GetMethodID (class_ref, "hearingAidStreamingVolumeRangeChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Lcom/belmerex/sdk/modules/IntRange;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
			__args [1] = new JValue ((p1 == null) ? IntPtr.Zero : p1.Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_hearingAidStreamingVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_, __args);
		}

		/// <summary>
		/// Delegate cache for the UptimeSinceLastFittingSupportDetermined entry point, which
		/// carries a boxed Boolean.
		/// </summary>
		static Delegate cb_uptimeSinceLastFittingSupportDetermined_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_;
#pragma warning disable 0169
		/// <summary>
		/// Returns the cached delegate for this entry point, creating it on the first request.
		/// </summary>
		static Delegate GetUptimeSinceLastFittingSupportDetermined_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_Handler ()
		{
			if (cb_uptimeSinceLastFittingSupportDetermined_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_ == null)
				cb_uptimeSinceLastFittingSupportDetermined_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_UptimeSinceLastFittingSupportDetermined_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_);
			return cb_uptimeSinceLastFittingSupportDetermined_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_;
		}

		/// <summary>
		/// Inbound call for this entry point. Unlike the others it is not named hearingAid..., but
		/// it still takes the hearing aid first.
		/// </summary>
		static void n_UptimeSinceLastFittingSupportDetermined_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Belmerex.Sdk.Listeners.IHearingAidListener __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IHearingAidListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.HearingAid p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAid> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Boolean p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.UptimeSinceLastFittingSupportDetermined (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for this call, cached per instance like all the others.
		/// </summary>
		IntPtr id_uptimeSinceLastFittingSupportDetermined_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_;
		/// <summary>
		/// Sends the Boolean result to the wrapped Java object. A null p1 reaches Java as a null
		/// Boolean.
		/// </summary>
		public unsafe void UptimeSinceLastFittingSupportDetermined (global::Com.Belmerex.Sdk.Modules.HearingAid p0, global::Java.Lang.Boolean p1)
		{
			if (id_uptimeSinceLastFittingSupportDetermined_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_ == IntPtr.Zero)
				id_uptimeSinceLastFittingSupportDetermined_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_ = JNIEnv.GetMethodID (class_ref, "uptimeSinceLastFittingSupportDetermined", "(Lcom/belmerex/sdk/modules/HearingAid;Ljava/lang/Boolean;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
			__args [1] = new JValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// The last outbound call follows the same order as all the others: method ID, argument
			// slots, then the virtual void call on this object's handle.
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_uptimeSinceLastFittingSupportDetermined_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_, __args);
		}

	}
}
