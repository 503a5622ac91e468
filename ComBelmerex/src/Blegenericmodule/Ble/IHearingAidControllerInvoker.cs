/*
 * Lets managed code drive a Java object that implements the hearing-aid controller interface over
 * JNI, and also gives Java-callable entry points that forward into a managed implementation of the
 * same interface. The constructor first checks the handle against the interface class, then keeps
 * a global reference to the object's own runtime class. Each outgoing member looks up its method
 * ID against that class on first use and caches it per instance, packs arguments into a stack
 * JValue array, calls through JNIEnv, and wraps any returned local reference in a managed peer
 * that takes ownership of it. Incoming calls run through static n_ methods, reached via delegates
 * that the Get…Handler methods build once and keep in static cb_ fields; they borrow the Java
 * references, call the managed member, and hand results back as new local handles. Dispose
 * releases the class reference that every cached method ID was resolved against.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Belmerex.Blegenericmodule.Ble {

	/// <java-name>
	/// com/belmerex/blegenericmodule/ble/IHearingAidController
	/// </java-name>
	[global::Android.Runtime.Register ("com/belmerex/blegenericmodule/ble/IHearingAidController", DoNotGenerateAcw=true)]
	internal class IHearingAidControllerInvoker : global::Java.Lang.Object, global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController {
		/// <summary>
		/// Shared by every instance: it binds the Java interface name to this managed type, and
		/// both java_class_ref and the JniPeerMembers override read from it. Its class is the
		/// interface itself, which differs from class_ref, the concrete class of one wrapped
		/// object.
		/// </summary>
		internal static readonly JniPeerMembers _members = new JniPeerMembers ("com/belmerex/blegenericmodule/ble/IHearingAidController", typeof (IHearingAidControllerInvoker));

		/// <summary>
		/// Global handle of the interface class, used only by Validate for the instanceof test. It
		/// belongs to _members, so this class never deletes it, unlike class_ref, which Dispose
		/// releases.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Hands the base Java.Lang.Object the shared member table, so peer lookups for this
		/// wrapper resolve against the interface registration rather than against whatever concrete
		/// Java class sits behind the handle.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the concrete runtime class captured in the constructor. After Dispose it reads
		/// as IntPtr.Zero, because Dispose clears class_ref.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Pairs with ThresholdClass by naming the managed type that _members was built with, which
		/// is this wrapper type.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's own Java class, taken from GetObjectClass in
		/// the constructor. Every id_ lookup below resolves against it, so each method ID comes
		/// from the implementing class. It is per instance, so two wrappers around objects of
		/// different classes each hold their own reference and their own IDs.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Hides the inherited static GetObject so callers get the interface type back. With
		/// TransferLocalRef the resulting peer takes over the caller's local reference; with
		/// DoNotTransfer the caller keeps it and must release it.
		/// </summary>
		public static new IHearingAidController GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (handle, transfer);
		}

		/// <summary>
		/// Runs as the base-constructor argument, so a handle whose Java object does not implement
		/// the interface throws InvalidCastException before any peer state exists. The message
		/// names the class actually found, for example "Unable to convert instance of type
		/// 'java.lang.String' to type '…IHearingAidController'." Under JNI rules a null object
		/// counts as an instance of every class, so IntPtr.Zero passes through unchanged.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.belmerex.blegenericmodule.ble.IHearingAidController"));
			return handle;
		}

		/// <summary>
		/// Releases the class reference before base disposal tears down the peer handle. The zero
		/// check stops a second Dispose from deleting the same global reference twice, and zeroing
		/// it afterwards is what makes that check hold on the next call.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// The order of the steps matters: Validate checks the handle, base then wraps it under the
		/// given ownership, and only after that is Handle usable for GetObjectClass in the body.
		/// </summary>
		public IHearingAidControllerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only in the current JNI
			// frame. It is promoted to a global one so later calls on any thread can use it, and
			// the local reference is deleted so repeated construction does not fill the local
			// reference table.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Static and shared by all instances: it holds the Java-callable delegate so it is built
		/// once and stays reachable for as long as native code may invoke it.
		/// </summary>
		static Delegate cb_getConnectedHearingAidPair;
		/// <summary>
		/// Per-instance method ID for getConnectedHearingAidPair on class_ref. IntPtr.Zero means
		/// the method has not been looked up yet.
		/// </summary>
		IntPtr id_getConnectedHearingAidPair;
#pragma warning disable 1591

		/// <summary>
		/// Reads the pair the Java object reports as connected. CallObjectMethod returns a local
		/// reference that GetObject adopts with TransferLocalRef, so no local reference outlives
		/// the call, and a Java null becomes a managed null.
		/// </summary>
		public unsafe global::Com.Belmerex.Sdk.Modules.HearingAidPair ConnectedHearingAidPair {
			get {
				// Looked up on first use only. The signature means no arguments and a
				// HearingAidPair object result, and it has to match the Java declaration exactly
				// or the lookup fails.
				if (id_getConnectedHearingAidPair == IntPtr.Zero)
					id_getConnectedHearingAidPair = JNIEnv.GetMethodID (class_ref, "getConnectedHearingAidPair", "()Lcom/belmerex/sdk/modules/HearingAidPair;");
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidPair> (JNIEnv.CallObjectMethod  (Handle, id_getConnectedHearingAidPair), JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning restore 1591

		/// <summary>
		/// Builds the delegate over n_GetConnectedHearingAidPair on the first request and returns
		/// the cached one after that. Func&lt;IntPtr, IntPtr, IntPtr&gt; matches a JNI native
		/// taking the environment and the Java this and returning an object handle.
		/// </summary>
		static Delegate GetGetConnectedHearingAidPairHandler ()
		{
			if (cb_getConnectedHearingAidPair == null)
				cb_getConnectedHearingAidPair = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetConnectedHearingAidPair);
			return cb_getConnectedHearingAidPair;
		}

		/// <summary>
		/// Here the call runs the other way: Java calls in, and the Java this is mapped to its
		/// managed implementation with DoNotTransfer because the JNI caller owns that reference.
		/// The managed result goes back as a new local reference for Java to own, and a null result
		/// becomes IntPtr.Zero.
		/// </summary>
		static IntPtr n_GetConnectedHearingAidPair (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.ConnectedHearingAidPair);
		}

		static Delegate cb_getPersistedHearingAidPair;
		IntPtr id_getPersistedHearingAidPair;
#pragma warning disable 1591

		/// <summary>
		/// Follows the same path as ConnectedHearingAidPair but invokes getPersistedHearingAidPair.
		/// The two reads are separate Java calls, and this wrapper keeps neither result, so each
		/// access asks Java again.
		/// </summary>
		public unsafe global::Com.Belmerex.Sdk.Modules.HearingAidPair PersistedHearingAidPair {
			get {
				if (id_getPersistedHearingAidPair == IntPtr.Zero)
					id_getPersistedHearingAidPair = JNIEnv.GetMethodID (class_ref, "getPersistedHearingAidPair", "()Lcom/belmerex/sdk/modules/HearingAidPair;");
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidPair> (JNIEnv.CallObjectMethod  (Handle, id_getPersistedHearingAidPair), JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning restore 1591

		/// <summary>
		/// Returns the static delegate for the persisted-pair getter and creates it only when the
		/// field is still null. Later instances reuse it because cb_getPersistedHearingAidPair is
		/// static.
		/// </summary>
		static Delegate GetGetPersistedHearingAidPairHandler ()
		{
			if (cb_getPersistedHearingAidPair == null)
				cb_getPersistedHearingAidPair = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPersistedHearingAidPair);
			return cb_getPersistedHearingAidPair;
		}

		/// <summary>
		/// Resolves the managed implementation and returns its PersistedHearingAidPair as a fresh
		/// local handle. The ! after GetObject only quiets nullable analysis and adds no runtime
		/// check.
		/// </summary>
		static IntPtr n_GetPersistedHearingAidPair (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.PersistedHearingAidPair);
		}

		static Delegate cb_getProgramList;
		IntPtr id_getProgramList;
#pragma warning disable 1591

		/// <summary>
		/// Returns the Java list as IList&lt;HearingAidProgram&gt; through
		/// JavaList&lt;T&gt;.FromJniHandle, which takes ownership of the returned local reference.
		/// The JNI signature names only java.util.List, so the HearingAidProgram element type comes
		/// from the managed declaration alone.
		/// </summary>
		public unsafe global::System.Collections.Generic.IList<global::Com.Belmerex.Sdk.Modules.HearingAidProgram> ProgramList {
			get {
				if (id_getProgramList == IntPtr.Zero)
					id_getProgramList = JNIEnv.GetMethodID (class_ref, "getProgramList", "()Ljava/util/List;");
				return global::Android.Runtime.JavaList<global::Com.Belmerex.Sdk.Modules.HearingAidProgram>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getProgramList), JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for the program-list getter. Its shape is the same as the other
		/// no-argument getters, because the list travels as a single object handle.
		/// </summary>
		static Delegate GetGetProgramListHandler ()
		{
			if (cb_getProgramList == null)
				cb_getProgramList = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetProgramList);
			return cb_getProgramList;
		}

		/// <summary>
		/// JavaList&lt;T&gt;.ToLocalJniHandle turns the list returned by the managed implementation
		/// into a local Java list handle, so the managed IList can satisfy the Java List return
		/// type.
		/// </summary>
		static IntPtr n_GetProgramList (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JavaList<global::Com.Belmerex.Sdk.Modules.HearingAidProgram>.ToLocalJniHandle (__this.ProgramList);
		}

		static Delegate cb_getScanningState;
		IntPtr id_getScanningState;
#pragma warning disable 1591

		/// <summary>
		/// Fetches the current scanning state object from Java on every read and caches nothing.
		/// GetObject maps a null Java result to null.
		/// </summary>
		public unsafe global::Com.Belmerex.Sdk.Modules.ScanningState ScanningState {
			get {
				if (id_getScanningState == IntPtr.Zero)
					id_getScanningState = JNIEnv.GetMethodID (class_ref, "getScanningState", "()Lcom/belmerex/sdk/modules/ScanningState;");
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.ScanningState> (JNIEnv.CallObjectMethod  (Handle, id_getScanningState), JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for the scanning-state getter, which has the same shape as the other
		/// object-returning getters without arguments.
		/// </summary>
		static Delegate GetGetScanningStateHandler ()
		{
			if (cb_getScanningState == null)
				cb_getScanningState = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetScanningState);
			return cb_getScanningState;
		}

		/// <summary>
		/// Borrows the Java this, reads ScanningState from the managed implementation and returns
		/// it as a new local reference.
		/// </summary>
		static IntPtr n_GetScanningState (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.ScanningState);
		}

		static Delegate cb_activate_Landroid_content_Context_;
		IntPtr id_activate_Landroid_content_Context_;
#pragma warning disable 1591

		/// <summary>
		/// Passes an Android Context as the only argument, and a null Context goes to Java as null.
		/// Context derives from Java.Lang.Object, so the cast only exposes the peer Handle to put
		/// into the JValue.
		/// </summary>
		public unsafe void Activate (global::Android.Content.Context? p0)
		{
			if (id_activate_Landroid_content_Context_ == IntPtr.Zero)
				id_activate_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "activate", "(Landroid/content/Context;)V");
			// stackalloc keeps the one-slot argument array on the stack for this call only. JNI
			// reads it synchronously inside CallVoidMethod, so it needs no pinning or freeing.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_activate_Landroid_content_Context_, __args);
		}

#pragma warning restore 1591

		/// <summary>
		/// Action&lt;IntPtr, IntPtr, IntPtr&gt; fits a void Java method with one object parameter:
		/// the environment, the Java this and the Context handle.
		/// </summary>
		static Delegate GetActivate_Landroid_content_Context_Handler ()
		{
			if (cb_activate_Landroid_content_Context_ == null)
				cb_activate_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Activate_Landroid_content_Context_);
			return cb_activate_Landroid_content_Context_;
		}

		/// <summary>
		/// Both the target and the Context are references borrowed from Java, so neither is
		/// adopted. A zero Context handle yields a null Context, which Activate receives as is.
		/// </summary>
		static void n_Activate_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.Context? p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Activate (p0);
		}

		static Delegate cb_connectToHearingAidPair;
		IntPtr id_connectToHearingAidPair;
#pragma warning disable 1591

		/// <summary>
		/// A void call without arguments, so CallVoidMethod gets no JValue array. Nothing comes
		/// back to signal success; any result has to be observed through the state getters or
		/// registered listeners.
		/// </summary>
		public unsafe void ConnectToHearingAidPair ()
		{
			if (id_connectToHearingAidPair == IntPtr.Zero)
				id_connectToHearingAidPair = JNIEnv.GetMethodID (class_ref, "connectToHearingAidPair", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_connectToHearingAidPair);
		}

#pragma warning restore 1591

		/// <summary>
		/// Action&lt;IntPtr, IntPtr&gt; fits a void Java method with no parameters: only the
		/// environment and the Java this arrive.
		/// </summary>
		static Delegate GetConnectToHearingAidPairHandler ()
		{
			if (cb_connectToHearingAidPair == null)
				cb_connectToHearingAidPair = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ConnectToHearingAidPair);
			return cb_connectToHearingAidPair;
		}

		/// <summary>
		/// Only the Java this needs mapping here; the managed ConnectToHearingAidPair then runs
		/// with no arguments.
		/// </summary>
		static void n_ConnectToHearingAidPair (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ConnectToHearingAidPair ();
		}

		static Delegate cb_deactivate_Landroid_content_Context_;
		IntPtr id_deactivate_Landroid_content_Context_;
#pragma warning disable 1591

		/// <summary>
		/// Mirrors Activate, but targets deactivate. The two keep no shared state in this wrapper,
		/// so nothing here enforces the order in which they are called.
		/// </summary>
		public unsafe void Deactivate (global::Android.Content.Context? p0)
		{
			if (id_deactivate_Landroid_content_Context_ == IntPtr.Zero)
				id_deactivate_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "deactivate", "(Landroid/content/Context;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_deactivate_Landroid_content_Context_, __args);
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for deactivate, which has the same one-object-argument void shape as
		/// the Activate handler.
		/// </summary>
		static Delegate GetDeactivate_Landroid_content_Context_Handler ()
		{
			if (cb_deactivate_Landroid_content_Context_ == null)
				cb_deactivate_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Deactivate_Landroid_content_Context_);
			return cb_deactivate_Landroid_content_Context_;
		}

		/// <summary>
		/// Converts the borrowed Context handle without taking ownership and forwards it to the
		/// managed Deactivate; a zero handle arrives as null.
		/// </summary>
		static void n_Deactivate_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.Context? p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Deactivate (p0);
		}

		static Delegate cb_disconnectHearingAidPair;
		IntPtr id_disconnectHearingAidPair;
#pragma warning disable 1591

		/// <summary>
		/// A void call without arguments, the counterpart of ConnectToHearingAidPair. This wrapper
		/// tracks no connection state of its own, so the change is visible only by asking Java
		/// afterwards, for example through ConnectedHearingAidPair.
		/// </summary>
		public unsafe void DisconnectHearingAidPair ()
		{
			if (id_disconnectHearingAidPair == IntPtr.Zero)
				id_disconnectHearingAidPair = JNIEnv.GetMethodID (class_ref, "disconnectHearingAidPair", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_disconnectHearingAidPair);
		}

#pragma warning restore 1591

		/// <summary>
		/// Returns the cached no-argument void delegate for disconnectHearingAidPair.
		/// </summary>
		static Delegate GetDisconnectHearingAidPairHandler ()
		{
			if (cb_disconnectHearingAidPair == null)
				cb_disconnectHearingAidPair = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_DisconnectHearingAidPair);
			return cb_disconnectHearingAidPair;
		}

		/// <summary>
		/// Maps the Java this to the managed implementation and calls DisconnectHearingAidPair on
		/// it.
		/// </summary>
		static void n_DisconnectHearingAidPair (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.DisconnectHearingAidPair ();
		}

		static Delegate cb_getActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		IntPtr id_getActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
#pragma warning disable 1591

		/// <summary>
		/// A query per side: the HearingAidSide argument picks the device being asked, and the
		/// program object comes back adopted through TransferLocalRef.
		/// </summary>
		public unsafe global::Com.Belmerex.Sdk.Modules.HearingAidProgram GetActiveProgramForSide (global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0)
		{
			// The signature reads as one HearingAidSide object in and one HearingAidProgram object
			// out, which is why CallObjectMethod is used below.
			if (id_getActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == IntPtr.Zero)
				id_getActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNIEnv.GetMethodID (class_ref, "getActiveProgramForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Lcom/belmerex/sdk/modules/HearingAidProgram;");
			JValue* __args = stackalloc JValue [1];
			// A null side is sent to Java as null; what the Java implementation does with it is
			// not decided here.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// The ! affects nullable analysis only, so when Java returns null, GetObject still
			// gives null and that null is returned.
			global::Com.Belmerex.Sdk.Modules.HearingAidProgram __ret = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidProgram> (JNIEnv.CallObjectMethod  (Handle, id_getActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_, __args), JniHandleOwnership.TransferLocalRef)!;
			return __ret;
		}

#pragma warning restore 1591

		/// <summary>
		/// Func&lt;IntPtr, IntPtr, IntPtr, IntPtr&gt; fits one object parameter and an object
		/// return; every per-side getter that returns an object uses this shape.
		/// </summary>
		static Delegate GetGetActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler ()
		{
			if (cb_getActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == null)
				cb_getActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_);
			return cb_getActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		}

		/// <summary>
		/// Converts the side handle without ownership, asks the managed implementation for that
		/// side's program and returns it as a new local reference.
		/// </summary>
		static IntPtr n_GetActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.HearingAidProgram __ret = __this.GetActiveProgramForSide (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}

		static Delegate cb_getBatteryLevelForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		IntPtr id_getBatteryLevelForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
#pragma warning disable 1591

		/// <summary>
		/// Returns java.lang.Integer rather than int, so the Java side can report "no value" as
		/// null. Callers must check for null before reading the number, for example before
		/// IntValue().
		/// </summary>
		public unsafe global::Java.Lang.Integer? GetBatteryLevelForSide (global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0)
		{
			if (id_getBatteryLevelForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == IntPtr.Zero)
				id_getBatteryLevelForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNIEnv.GetMethodID (class_ref, "getBatteryLevelForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Ljava/lang/Integer;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			global::Java.Lang.Integer __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallObjectMethod  (Handle, id_getBatteryLevelForSide_Lcom_belmerex_sdk_modules_HearingAidSide_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for the battery-level getter, with the object-in, object-out shape,
		/// because the boxed Integer travels as a handle.
		/// </summary>
		static Delegate GetGetBatteryLevelForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler ()
		{
			if (cb_getBatteryLevelForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == null)
				cb_getBatteryLevelForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetBatteryLevelForSide_Lcom_belmerex_sdk_modules_HearingAidSide_);
			return cb_getBatteryLevelForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		}

		/// <summary>
		/// The boxed Integer from the managed implementation is returned as a local handle, so a
		/// null result reaches Java as null instead of a number.
		/// </summary>
		static IntPtr n_GetBatteryLevelForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Integer __ret = __this.GetBatteryLevelForSide (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}

		static Delegate cb_getConnectionStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		IntPtr id_getConnectionStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
#pragma warning disable 1591

		/// <summary>
		/// Returns the connection state object for one side; a Java null maps to null, which the
		/// nullable return type allows.
		/// </summary>
		public unsafe global::Com.Belmerex.Sdk.Modules.ConnectionState? GetConnectionStateForSide (global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0)
		{
			if (id_getConnectionStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == IntPtr.Zero)
				id_getConnectionStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNIEnv.GetMethodID (class_ref, "getConnectionStateForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Lcom/belmerex/sdk/modules/ConnectionState;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			global::Com.Belmerex.Sdk.Modules.ConnectionState __ret = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.ConnectionState> (JNIEnv.CallObjectMethod  (Handle, id_getConnectionStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

#pragma warning restore 1591

		/// <summary>
		/// Same delegate shape as the other per-side object getters, kept in its own static field.
		/// </summary>
		static Delegate GetGetConnectionStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler ()
		{
			if (cb_getConnectionStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == null)
				cb_getConnectionStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetConnectionStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_);
			return cb_getConnectionStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		}

		/// <summary>
		/// Borrows the side handle, calls the managed GetConnectionStateForSide and hands its
		/// result back as a new local handle.
		/// </summary>
		static IntPtr n_GetConnectionStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.ConnectionState __ret = __this.GetConnectionStateForSide (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}

		static Delegate cb_getMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		IntPtr id_getMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
#pragma warning disable 1591

		/// <summary>
		/// Boxed Integer again, so a null result means Java gave no volume. The value can be
		/// compared with GetMainVolumeRangeForSide for the same side, which is a separate Java
		/// call.
		/// </summary>
		public unsafe global::Java.Lang.Integer? GetMainVolumeForSide (global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0)
		{
			if (id_getMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == IntPtr.Zero)
				id_getMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNIEnv.GetMethodID (class_ref, "getMainVolumeForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Ljava/lang/Integer;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			global::Java.Lang.Integer __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallObjectMethod  (Handle, id_getMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for the main-volume getter.
		/// </summary>
		static Delegate GetGetMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler ()
		{
			if (cb_getMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == null)
				cb_getMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_);
			return cb_getMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		}

		/// <summary>
		/// Forwards the side to the managed implementation and returns the boxed volume as a local
		/// handle.
		/// </summary>
		static IntPtr n_GetMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Integer __ret = __this.GetMainVolumeForSide (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}

		static Delegate cb_getMainVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		IntPtr id_getMainVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
#pragma warning disable 1591

		/// <summary>
		/// IntRange comes back as a Java object; its bounds are read through that type, and this
		/// wrapper neither checks nor stores them.
		/// </summary>
		public unsafe global::Com.Belmerex.Sdk.Modules.IntRange? GetMainVolumeRangeForSide (global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0)
		{
			if (id_getMainVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == IntPtr.Zero)
				id_getMainVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNIEnv.GetMethodID (class_ref, "getMainVolumeRangeForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Lcom/belmerex/sdk/modules/IntRange;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			global::Com.Belmerex.Sdk.Modules.IntRange __ret = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.IntRange> (JNIEnv.CallObjectMethod  (Handle, id_getMainVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for the main-volume range getter.
		/// </summary>
		static Delegate GetGetMainVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler ()
		{
			if (cb_getMainVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == null)
				cb_getMainVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetMainVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_);
			return cb_getMainVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		}

		/// <summary>
		/// Returns the managed implementation's IntRange for the given side as a new local handle.
		/// </summary>
		static IntPtr n_GetMainVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.IntRange __ret = __this.GetMainVolumeRangeForSide (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}

		static Delegate cb_getMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		IntPtr id_getMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
#pragma warning disable 1591

		/// <summary>
		/// Unlike the streaming-mute query, this Java method returns a primitive boolean (Z at the
		/// end of the signature), so CallBooleanMethod is used and there is no null case: the
		/// result is either true or false.
		/// </summary>
		public unsafe bool GetMicMuteForSide (global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0)
		{
			if (id_getMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == IntPtr.Zero)
				id_getMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNIEnv.GetMethodID (class_ref, "getMicMuteForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			bool __ret = JNIEnv.CallBooleanMethod  (Handle, id_getMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_, __args);
			return __ret;
		}

#pragma warning restore 1591

		/// <summary>
		/// Func&lt;IntPtr, IntPtr, IntPtr, bool&gt; returns bool directly to match the primitive Z
		/// return, where the object getters return IntPtr.
		/// </summary>
		static Delegate GetGetMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler ()
		{
			if (cb_getMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == null)
				cb_getMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_GetMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_);
			return cb_getMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		}

		/// <summary>
		/// No handle conversion on the way out: the bool goes straight back to Java as the
		/// primitive result.
		/// </summary>
		static bool n_GetMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (native_p0, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.GetMicMuteForSide (p0);
			return __ret;
		}

		static Delegate cb_getStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		IntPtr id_getStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
#pragma warning disable 1591

		/// <summary>
		/// Returns a boxed java.lang.Boolean, so three outcomes are possible: true, false or null.
		/// Callers must handle null, unlike with GetMicMuteForSide.
		/// </summary>
		public unsafe global::Java.Lang.Boolean? GetStreamingMuteForSide (global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0)
		{
			if (id_getStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == IntPtr.Zero)
				id_getStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNIEnv.GetMethodID (class_ref, "getStreamingMuteForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Ljava/lang/Boolean;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			global::Java.Lang.Boolean __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (JNIEnv.CallObjectMethod  (Handle, id_getStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for the streaming-mute getter; it uses the IntPtr return because the
		/// Boolean is an object.
		/// </summary>
		static Delegate GetGetStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler ()
		{
			if (cb_getStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == null)
				cb_getStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_);
			return cb_getStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		}

		/// <summary>
		/// The managed Boolean result goes back as a local handle, and null stays null for Java.
		/// </summary>
		static IntPtr n_GetStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Boolean __ret = __this.GetStreamingMuteForSide (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}

		static Delegate cb_getStreamingStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		IntPtr id_getStreamingStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
#pragma warning disable 1591

		/// <summary>
		/// The only return type in this wrapper taken from the models namespace rather than the sdk
		/// modules one; it still travels as an ordinary object handle adopted through
		/// TransferLocalRef.
		/// </summary>
		public unsafe global::Com.Belmerex.Blegenericmodule.Models.StreamingState? GetStreamingStateForSide (global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0)
		{
			if (id_getStreamingStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == IntPtr.Zero)
				id_getStreamingStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNIEnv.GetMethodID (class_ref, "getStreamingStateForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Lcom/belmerex/blegenericmodule/models/StreamingState;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			global::Com.Belmerex.Blegenericmodule.Models.StreamingState __ret = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingState> (JNIEnv.CallObjectMethod  (Handle, id_getStreamingStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for the streaming-state getter.
		/// </summary>
		static Delegate GetGetStreamingStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler ()
		{
			if (cb_getStreamingStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == null)
				cb_getStreamingStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetStreamingStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_);
			return cb_getStreamingStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		}

		/// <summary>
		/// Borrows the side handle and returns the managed StreamingState as a new local reference.
		/// </summary>
		static IntPtr n_GetStreamingStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Blegenericmodule.Models.StreamingState __ret = __this.GetStreamingStateForSide (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}

		static Delegate cb_getStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		IntPtr id_getStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
#pragma warning disable 1591

		/// <summary>
		/// Boxed Integer like the main volume; a null means Java returned no value for that side.
		/// </summary>
		public unsafe global::Java.Lang.Integer? GetStreamingVolumeForSide (global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0)
		{
			if (id_getStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == IntPtr.Zero)
				id_getStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNIEnv.GetMethodID (class_ref, "getStreamingVolumeForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Ljava/lang/Integer;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			global::Java.Lang.Integer __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallObjectMethod  (Handle, id_getStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for the streaming-volume getter.
		/// </summary>
		static Delegate GetGetStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler ()
		{
			if (cb_getStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == null)
				cb_getStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_);
			return cb_getStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		}

		/// <summary>
		/// Returns the managed streaming volume as a local handle, keeping the boxed form so a null
		/// can pass through.
		/// </summary>
		static IntPtr n_GetStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Integer __ret = __this.GetStreamingVolumeForSide (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}

		static Delegate cb_getStreamingVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		IntPtr id_getStreamingVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
#pragma warning disable 1591

		/// <summary>
		/// Returns the streaming volume range for one side; it is independent of
		/// GetMainVolumeRangeForSide and is fetched by its own Java call.
		/// </summary>
		public unsafe global::Com.Belmerex.Sdk.Modules.IntRange? GetStreamingVolumeRangeForSide (global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0)
		{
			if (id_getStreamingVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == IntPtr.Zero)
				id_getStreamingVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNIEnv.GetMethodID (class_ref, "getStreamingVolumeRangeForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Lcom/belmerex/sdk/modules/IntRange;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			global::Com.Belmerex.Sdk.Modules.IntRange __ret = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.IntRange> (JNIEnv.CallObjectMethod  (Handle, id_getStreamingVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for the streaming-volume range getter.
		/// </summary>
		static Delegate GetGetStreamingVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler ()
		{
			if (cb_getStreamingVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == null)
				cb_getStreamingVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetStreamingVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_);
			return cb_getStreamingVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		}

		/// <summary>
		/// Forwards the side and returns the managed IntRange as a new local handle.
		/// </summary>
		static IntPtr n_GetStreamingVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.IntRange __ret = __this.GetStreamingVolumeRangeForSide (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}

		static Delegate cb_getUptimeSinceLastFittingForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		IntPtr id_getUptimeSinceLastFittingForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
#pragma warning disable 1591

		/// <summary>
		/// Boxed Integer, so null is a possible result. The unit of the value is not expressed
		/// anywhere in this wrapper.
		/// </summary>
		public unsafe global::Java.Lang.Integer? GetUptimeSinceLastFittingForSide (global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0)
		{
			if (id_getUptimeSinceLastFittingForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == IntPtr.Zero)
				id_getUptimeSinceLastFittingForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNIEnv.GetMethodID (class_ref, "getUptimeSinceLastFittingForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Ljava/lang/Integer;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			global::Java.Lang.Integer __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallObjectMethod  (Handle, id_getUptimeSinceLastFittingForSide_Lcom_belmerex_sdk_modules_HearingAidSide_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for the uptime getter.
		/// </summary>
		static Delegate GetGetUptimeSinceLastFittingForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler ()
		{
			if (cb_getUptimeSinceLastFittingForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ == null)
				cb_getUptimeSinceLastFittingForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetUptimeSinceLastFittingForSide_Lcom_belmerex_sdk_modules_HearingAidSide_);
			return cb_getUptimeSinceLastFittingForSide_Lcom_belmerex_sdk_modules_HearingAidSide_;
		}

		/// <summary>
		/// Returns the managed uptime value as a local handle, with null passed through unchanged.
		/// </summary>
		static IntPtr n_GetUptimeSinceLastFittingForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Integer __ret = __this.GetUptimeSinceLastFittingForSide (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}

		static Delegate cb_persistHearingAidPair_Lcom_belmerex_sdk_modules_HearingAidPair_;
		IntPtr id_persistHearingAidPair_Lcom_belmerex_sdk_modules_HearingAidPair_;
#pragma warning disable 1591

		/// <summary>
		/// Hands a pair to Java for storing. This wrapper keeps no copy, so PersistedHearingAidPair
		/// reflects the change only insofar as the Java implementation does.
		/// </summary>
		public unsafe void PersistHearingAidPair (global::Com.Belmerex.Sdk.Modules.HearingAidPair? p0)
		{
			if (id_persistHearingAidPair_Lcom_belmerex_sdk_modules_HearingAidPair_ == IntPtr.Zero)
				id_persistHearingAidPair_Lcom_belmerex_sdk_modules_HearingAidPair_ = JNIEnv.GetMethodID (class_ref, "persistHearingAidPair", "(Lcom/belmerex/sdk/modules/HearingAidPair;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_persistHearingAidPair_Lcom_belmerex_sdk_modules_HearingAidPair_, __args);
		}

#pragma warning restore 1591

		/// <summary>
		/// Action&lt;IntPtr, IntPtr, IntPtr&gt; fits a void Java method with one object argument,
		/// here the pair.
		/// </summary>
		static Delegate GetPersistHearingAidPair_Lcom_belmerex_sdk_modules_HearingAidPair_Handler ()
		{
			if (cb_persistHearingAidPair_Lcom_belmerex_sdk_modules_HearingAidPair_ == null)
				cb_persistHearingAidPair_Lcom_belmerex_sdk_modules_HearingAidPair_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_PersistHearingAidPair_Lcom_belmerex_sdk_modules_HearingAidPair_);
			return cb_persistHearingAidPair_Lcom_belmerex_sdk_modules_HearingAidPair_;
		}

		/// <summary>
		/// Converts the borrowed pair handle, where zero becomes null, and forwards it to the
		/// managed PersistHearingAidPair.
		/// </summary>
		static void n_PersistHearingAidPair_Lcom_belmerex_sdk_modules_HearingAidPair_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Modules.HearingAidPair? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidPair> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.PersistHearingAidPair (p0);
		}

		static Delegate cb_removePersistedHearingAidPair;
		IntPtr id_removePersistedHearingAidPair;
#pragma warning disable 1591

		/// <summary>
		/// The void counterpart to PersistHearingAidPair with no arguments. What
		/// PersistedHearingAidPair returns afterwards depends entirely on the Java implementation.
		/// </summary>
		public unsafe void RemovePersistedHearingAidPair ()
		{
			if (id_removePersistedHearingAidPair == IntPtr.Zero)
				id_removePersistedHearingAidPair = JNIEnv.GetMethodID (class_ref, "removePersistedHearingAidPair", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_removePersistedHearingAidPair);
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for removePersistedHearingAidPair.
		/// </summary>
		static Delegate GetRemovePersistedHearingAidPairHandler ()
		{
			if (cb_removePersistedHearingAidPair == null)
				cb_removePersistedHearingAidPair = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_RemovePersistedHearingAidPair);
			return cb_removePersistedHearingAidPair;
		}

		/// <summary>
		/// Maps the Java this and calls the managed RemovePersistedHearingAidPair.
		/// </summary>
		static void n_RemovePersistedHearingAidPair (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.RemovePersistedHearingAidPair ();
		}

		static Delegate cb_setActivationListener_Lcom_belmerex_sdk_listeners_IActivationListener_;
		IntPtr id_setActivationListener_Lcom_belmerex_sdk_listeners_IActivationListener_;
#pragma warning disable 1591

		/// <summary>
		/// Registers a listener object with Java. The argument has to be a Java peer: if p0
		/// implements IActivationListener without deriving from Java.Lang.Object, the cast throws
		/// InvalidCastException. A null is sent as Java null.
		/// </summary>
		public unsafe void SetActivationListener (global::Com.Belmerex.Sdk.Listeners.IActivationListener? p0)
		{
			if (id_setActivationListener_Lcom_belmerex_sdk_listeners_IActivationListener_ == IntPtr.Zero)
				id_setActivationListener_Lcom_belmerex_sdk_listeners_IActivationListener_ = JNIEnv.GetMethodID (class_ref, "setActivationListener", "(Lcom/belmerex/sdk/listeners/IActivationListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_setActivationListener_Lcom_belmerex_sdk_listeners_IActivationListener_, __args);
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for setActivationListener.
		/// </summary>
		static Delegate GetSetActivationListener_Lcom_belmerex_sdk_listeners_IActivationListener_Handler ()
		{
			if (cb_setActivationListener_Lcom_belmerex_sdk_listeners_IActivationListener_ == null)
				cb_setActivationListener_Lcom_belmerex_sdk_listeners_IActivationListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetActivationListener_Lcom_belmerex_sdk_listeners_IActivationListener_);
			return cb_setActivationListener_Lcom_belmerex_sdk_listeners_IActivationListener_;
		}

		/// <summary>
		/// A listener handle coming from Java is mapped to its managed form with DoNotTransfer, so
		/// the reference stays with the JNI caller.
		/// </summary>
		static void n_SetActivationListener_Lcom_belmerex_sdk_listeners_IActivationListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Listeners.IActivationListener? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IActivationListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetActivationListener (p0);
		}

		static Delegate cb_setActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Lcom_belmerex_sdk_modules_HearingAidProgram_;
		IntPtr id_setActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Lcom_belmerex_sdk_modules_HearingAidProgram_;
#pragma warning disable 1591

		/// <summary>
		/// The two-slot argument array must follow the signature order: slot 0 holds the side and
		/// slot 1 holds the program, so swapping them would hand Java objects of the wrong types.
		/// </summary>
		public unsafe void SetActiveProgramForSide (global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0, global::Com.Belmerex.Sdk.Modules.HearingAidProgram? p1)
		{
			if (id_setActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Lcom_belmerex_sdk_modules_HearingAidProgram_ == IntPtr.Zero)
				id_setActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Lcom_belmerex_sdk_modules_HearingAidProgram_ = JNIEnv.GetMethodID (class_ref, "setActiveProgramForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;Lcom/belmerex/sdk/modules/HearingAidProgram;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_setActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Lcom_belmerex_sdk_modules_HearingAidProgram_, __args);
		}

#pragma warning restore 1591

		/// <summary>
		/// Action&lt;IntPtr, IntPtr, IntPtr, IntPtr&gt; carries two object handles after the
		/// environment and the Java this.
		/// </summary>
		static Delegate GetSetActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Lcom_belmerex_sdk_modules_HearingAidProgram_Handler ()
		{
			if (cb_setActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Lcom_belmerex_sdk_modules_HearingAidProgram_ == null)
				cb_setActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Lcom_belmerex_sdk_modules_HearingAidProgram_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Lcom_belmerex_sdk_modules_HearingAidProgram_);
			return cb_setActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Lcom_belmerex_sdk_modules_HearingAidProgram_;
		}

		/// <summary>
		/// The two borrowed handles are converted independently, and either may be zero and arrive
		/// as null.
		/// </summary>
		static void n_SetActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Lcom_belmerex_sdk_modules_HearingAidProgram_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Belmerex.Sdk.Modules.HearingAidProgram? p1 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidProgram> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.SetActiveProgramForSide (p0, p1);
		}

		static Delegate cb_setConnectionListener_Lcom_belmerex_sdk_listeners_IHearingAidListener_;
		IntPtr id_setConnectionListener_Lcom_belmerex_sdk_listeners_IHearingAidListener_;
#pragma warning disable 1591

		/// <summary>
		/// Sends a connection listener to Java. The cast to Java.Lang.Object requires p0 to be a
		/// Java peer, as with the other listener setters.
		/// </summary>
		public unsafe void SetConnectionListener (global::Com.Belmerex.Sdk.Listeners.IHearingAidListener? p0)
		{
			if (id_setConnectionListener_Lcom_belmerex_sdk_listeners_IHearingAidListener_ == IntPtr.Zero)
				id_setConnectionListener_Lcom_belmerex_sdk_listeners_IHearingAidListener_ = JNIEnv.GetMethodID (class_ref, "setConnectionListener", "(Lcom/belmerex/sdk/listeners/IHearingAidListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_setConnectionListener_Lcom_belmerex_sdk_listeners_IHearingAidListener_, __args);
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for setConnectionListener.
		/// </summary>
		static Delegate GetSetConnectionListener_Lcom_belmerex_sdk_listeners_IHearingAidListener_Handler ()
		{
			if (cb_setConnectionListener_Lcom_belmerex_sdk_listeners_IHearingAidListener_ == null)
				cb_setConnectionListener_Lcom_belmerex_sdk_listeners_IHearingAidListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetConnectionListener_Lcom_belmerex_sdk_listeners_IHearingAidListener_);
			return cb_setConnectionListener_Lcom_belmerex_sdk_listeners_IHearingAidListener_;
		}

		/// <summary>
		/// Converts the incoming listener handle without ownership and passes it to the managed
		/// SetConnectionListener.
		/// </summary>
		static void n_SetConnectionListener_Lcom_belmerex_sdk_listeners_IHearingAidListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Listeners.IHearingAidListener? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IHearingAidListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetConnectionListener (p0);
		}

		static Delegate cb_setLoggingListener_Lcom_belmerex_sdk_listeners_ILoggingListener_;
		IntPtr id_setLoggingListener_Lcom_belmerex_sdk_listeners_ILoggingListener_;
#pragma warning disable 1591

		/// <summary>
		/// Sends a logging listener to Java under the same peer requirement and null handling as
		/// the other listener setters.
		/// </summary>
		public unsafe void SetLoggingListener (global::Com.Belmerex.Sdk.Listeners.ILoggingListener? p0)
		{
			if (id_setLoggingListener_Lcom_belmerex_sdk_listeners_ILoggingListener_ == IntPtr.Zero)
				id_setLoggingListener_Lcom_belmerex_sdk_listeners_ILoggingListener_ = JNIEnv.GetMethodID (class_ref, "setLoggingListener", "(Lcom/belmerex/sdk/listeners/ILoggingListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_setLoggingListener_Lcom_belmerex_sdk_listeners_ILoggingListener_, __args);
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for setLoggingListener.
		/// </summary>
		static Delegate GetSetLoggingListener_Lcom_belmerex_sdk_listeners_ILoggingListener_Handler ()
		{
			if (cb_setLoggingListener_Lcom_belmerex_sdk_listeners_ILoggingListener_ == null)
				cb_setLoggingListener_Lcom_belmerex_sdk_listeners_ILoggingListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetLoggingListener_Lcom_belmerex_sdk_listeners_ILoggingListener_);
			return cb_setLoggingListener_Lcom_belmerex_sdk_listeners_ILoggingListener_;
		}

		/// <summary>
		/// Forwards the borrowed logging listener to the managed implementation.
		/// </summary>
		static void n_SetLoggingListener_Lcom_belmerex_sdk_listeners_ILoggingListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Listeners.ILoggingListener? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.ILoggingListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetLoggingListener (p0);
		}

		static Delegate cb_setMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_I;
		IntPtr id_setMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_I;
#pragma warning disable 1591

		public unsafe void SetMainVolumeForSide (global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0, int p1)
		{
			if (id_setMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_I == IntPtr.Zero)
				id_setMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_I = JNIEnv.GetMethodID (class_ref, "setMainVolumeForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;I)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod  (Handle, id_setMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_I, __args);
		}

#pragma warning restore 1591

		/// <summary>
		/// The delegate ends in int so that JNI passes the primitive straight through, unboxed.
		/// </summary>
		static Delegate GetSetMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_IHandler ()
		{
			if (cb_setMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_I == null)
				cb_setMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_SetMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_I);
			return cb_setMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_I;
		}

		/// <summary>
		/// The int arrives as a primitive from JNI, so only the side needs conversion before the
		/// managed call.
		/// </summary>
		static void n_SetMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetMainVolumeForSide (p0, p1);
		}

		static Delegate cb_setMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Z;
		IntPtr id_setMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Z;
#pragma warning disable 1591

		/// <summary>
		/// The bool fills the second slot as a Java boolean (Z); the side goes in the first slot as
		/// in every other per-side setter.
		/// </summary>
		public unsafe void SetMicMuteForSide (global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0, bool p1)
		{
			if (id_setMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Z == IntPtr.Zero)
				id_setMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Z = JNIEnv.GetMethodID (class_ref, "setMicMuteForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;Z)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod  (Handle, id_setMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Z, __args);
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for setMicMuteForSide, with a bool last parameter to match Z.
		/// </summary>
		static Delegate GetSetMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ZHandler ()
		{
			if (cb_setMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Z == null)
				cb_setMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool>) n_SetMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Z);
			return cb_setMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Z;
		}

		/// <summary>
		/// Converts the side handle and passes the primitive bool through unchanged.
		/// </summary>
		static void n_SetMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetMicMuteForSide (p0, p1);
		}

		static Delegate cb_setScanningListener_Lcom_belmerex_sdk_listeners_IScanningListener_;
		IntPtr id_setScanningListener_Lcom_belmerex_sdk_listeners_IScanningListener_;
#pragma warning disable 1591

		/// <summary>
		/// Sends a scanning listener to Java. A null clears nothing in this wrapper; it is simply
		/// passed on as a Java null.
		/// </summary>
		public unsafe void SetScanningListener (global::Com.Belmerex.Sdk.Listeners.IScanningListener? p0)
		{
			if (id_setScanningListener_Lcom_belmerex_sdk_listeners_IScanningListener_ == IntPtr.Zero)
				id_setScanningListener_Lcom_belmerex_sdk_listeners_IScanningListener_ = JNIEnv.GetMethodID (class_ref, "setScanningListener", "(Lcom/belmerex/sdk/listeners/IScanningListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_setScanningListener_Lcom_belmerex_sdk_listeners_IScanningListener_, __args);
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for setScanningListener.
		/// </summary>
		static Delegate GetSetScanningListener_Lcom_belmerex_sdk_listeners_IScanningListener_Handler ()
		{
			if (cb_setScanningListener_Lcom_belmerex_sdk_listeners_IScanningListener_ == null)
				cb_setScanningListener_Lcom_belmerex_sdk_listeners_IScanningListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetScanningListener_Lcom_belmerex_sdk_listeners_IScanningListener_);
			return cb_setScanningListener_Lcom_belmerex_sdk_listeners_IScanningListener_;
		}

		/// <summary>
		/// Maps the borrowed scanning listener handle and hands it to the managed
		/// SetScanningListener.
		/// </summary>
		static void n_SetScanningListener_Lcom_belmerex_sdk_listeners_IScanningListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Listeners.IScanningListener? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IScanningListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetScanningListener (p0);
		}

		static Delegate cb_setStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Z;
		IntPtr id_setStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Z;
#pragma warning disable 1591

		/// <summary>
		/// Takes a primitive bool even though GetStreamingMuteForSide returns a nullable Boolean,
		/// so this method can set true or false but never null.
		/// </summary>
		public unsafe void SetStreamingMuteForSide (global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0, bool p1)
		{
			if (id_setStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Z == IntPtr.Zero)
				id_setStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Z = JNIEnv.GetMethodID (class_ref, "setStreamingMuteForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;Z)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod  (Handle, id_setStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Z, __args);
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for setStreamingMuteForSide.
		/// </summary>
		static Delegate GetSetStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ZHandler ()
		{
			if (cb_setStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Z == null)
				cb_setStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool>) n_SetStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Z);
			return cb_setStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Z;
		}

		/// <summary>
		/// Forwards the side and the bool to the managed implementation.
		/// </summary>
		static void n_SetStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetStreamingMuteForSide (p0, p1);
		}

		static Delegate cb_setStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_I;
		IntPtr id_setStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_I;
#pragma warning disable 1591

		/// <summary>
		/// Sends the streaming volume as a primitive int; like SetMainVolumeForSide, it applies no
		/// check against the matching range.
		/// </summary>
		public unsafe void SetStreamingVolumeForSide (global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0, int p1)
		{
			if (id_setStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_I == IntPtr.Zero)
				id_setStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_I = JNIEnv.GetMethodID (class_ref, "setStreamingVolumeForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;I)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod  (Handle, id_setStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_I, __args);
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for setStreamingVolumeForSide, with int as its last parameter.
		/// </summary>
		static Delegate GetSetStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_IHandler ()
		{
			if (cb_setStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_I == null)
				cb_setStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_SetStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_I);
			return cb_setStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_I;
		}

		/// <summary>
		/// Converts the side handle and passes the int through to the managed
		/// SetStreamingVolumeForSide.
		/// </summary>
		static void n_SetStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Modules.HearingAidSide? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetStreamingVolumeForSide (p0, p1);
		}

		static Delegate cb_startPairing_Lcom_belmerex_sdk_modules_HearingAidPair_;
		IntPtr id_startPairing_Lcom_belmerex_sdk_modules_HearingAidPair_;
#pragma warning disable 1591

		/// <summary>
		/// Hands Java the pair to pair with; the call returns nothing, so progress has to be
		/// observed through the listeners or the state getters.
		/// </summary>
		public unsafe void StartPairing (global::Com.Belmerex.Sdk.Modules.HearingAidPair? p0)
		{
			if (id_startPairing_Lcom_belmerex_sdk_modules_HearingAidPair_ == IntPtr.Zero)
				id_startPairing_Lcom_belmerex_sdk_modules_HearingAidPair_ = JNIEnv.GetMethodID (class_ref, "startPairing", "(Lcom/belmerex/sdk/modules/HearingAidPair;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_startPairing_Lcom_belmerex_sdk_modules_HearingAidPair_, __args);
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for startPairing.
		/// </summary>
		static Delegate GetStartPairing_Lcom_belmerex_sdk_modules_HearingAidPair_Handler ()
		{
			if (cb_startPairing_Lcom_belmerex_sdk_modules_HearingAidPair_ == null)
				cb_startPairing_Lcom_belmerex_sdk_modules_HearingAidPair_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_StartPairing_Lcom_belmerex_sdk_modules_HearingAidPair_);
			return cb_startPairing_Lcom_belmerex_sdk_modules_HearingAidPair_;
		}

		/// <summary>
		/// Converts the borrowed pair handle, where zero becomes null, and calls the managed
		/// StartPairing.
		/// </summary>
		static void n_StartPairing_Lcom_belmerex_sdk_modules_HearingAidPair_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Belmerex.Sdk.Modules.HearingAidPair? p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidPair> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.StartPairing (p0);
		}

		static Delegate cb_startScanning;
		IntPtr id_startScanning;
#pragma warning disable 1591

		/// <summary>
		/// A void call without arguments. This wrapper does not track scanning; ScanningState reads
		/// the current state back from Java.
		/// </summary>
		public unsafe void StartScanning ()
		{
			if (id_startScanning == IntPtr.Zero)
				id_startScanning = JNIEnv.GetMethodID (class_ref, "startScanning", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_startScanning);
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for startScanning.
		/// </summary>
		static Delegate GetStartScanningHandler ()
		{
			if (cb_startScanning == null)
				cb_startScanning = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StartScanning);
			return cb_startScanning;
		}

		/// <summary>
		/// Maps the Java this and calls the managed StartScanning.
		/// </summary>
		static void n_StartScanning (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.StartScanning ();
		}

		static Delegate cb_stopScanning;
		IntPtr id_stopScanning;
#pragma warning disable 1591

		/// <summary>
		/// Counterpart to StartScanning: also without arguments and void, with its own cached
		/// method ID.
		/// </summary>
		public unsafe void StopScanning ()
		{
			if (id_stopScanning == IntPtr.Zero)
				id_stopScanning = JNIEnv.GetMethodID (class_ref, "stopScanning", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_stopScanning);
		}

#pragma warning restore 1591

		/// <summary>
		/// Caches the delegate for stopScanning.
		/// </summary>
		static Delegate GetStopScanningHandler ()
		{
			if (cb_stopScanning == null)
				cb_stopScanning = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StopScanning);
			return cb_stopScanning;
		}

		/// <summary>
		/// The last incoming entry point: it borrows the Java this and calls the managed
		/// StopScanning.
		/// </summary>
		static void n_StopScanning (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.StopScanning ();
		}

	}
}
