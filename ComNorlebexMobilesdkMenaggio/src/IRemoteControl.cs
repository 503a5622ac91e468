/*
 * Lets managed code drive a Java object that implements the Java RemoteControl interface through
 * JNI, and lets Java call a managed implementation of that interface. Calls from C# go through the
 * public members: each one looks up its Java method ID once against the object's runtime class,
 * packs its arguments into a JValue array, calls the Java method, and wraps any returned reference
 * in a managed peer. The static cb_ delegates, their Get...Handler factories and the n_ methods
 * form the opposite path: they find the managed peer behind a Java reference and forward the call
 * to it. The constructor must run first, because it validates the handle and stores the global
 * class reference that every method ID lookup and the threshold overrides rely on. Dispose(bool)
 * releases that reference last of all.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security;


using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;



namespace Com.Norlebex.Mobilesdk.Menaggio {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl']"
	[global::Android.Runtime.Register ("com/norlebex/mobilesdk/chiavenna/RemoteControl", DoNotGenerateAcw=true)]
	internal class IRemoteControlInvoker : global::Java.Lang.Object, global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl {
		/// <summary>
		/// Shared by all instances; it resolves the Java class from its JNI name and ties it to
		/// this managed type, and it backs JniPeerMembers, ThresholdType and java_class_ref.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("com/norlebex/mobilesdk/chiavenna/RemoteControl", typeof (IRemoteControlInvoker));

		/// <summary>
		/// Global JNI reference to the runtime class of the wrapped Java object, set in the
		/// constructor and released in Dispose(bool). Every lazy GetMethodID call resolves against
		/// it, so the method IDs belong to the concrete class rather than only to the interface.
		/// </summary>
		global::System.IntPtr class_ref;

		/// <summary>
		/// Hands the shared JNI member table to the Java.Lang.Object base, which uses it to reach
		/// the peer's class and type.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the instance's runtime class to the base class. Until the constructor has set
		/// class_ref this is IntPtr.Zero, and after Dispose(bool) it is IntPtr.Zero again.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The managed type the base class compares against when it decides how to dispatch; it
		/// comes from the shared JniPeerMembers and is the same for every instance.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
		/// <summary>
		/// JNI handle of the interface class itself, as opposed to the per-instance runtime class
		/// in class_ref. Only Validate uses it, to check that an incoming handle really implements
		/// the interface.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Typed factory that hides the base GetObject. It returns the managed peer already
		/// registered for the handle or creates one. The transfer flag controls whether that peer
		/// takes over the caller's JNI reference.
		/// </summary>
		public static new global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (handle, transfer);
		}
		/// <summary>
		/// Runs inside the base-constructor argument list, so a handle of the wrong type is
		/// rejected before the base class takes ownership of it or before class_ref is created.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			// For example, a handle to a plain java.lang.String fails this check, and the
			// exception message then names the actual Java class of the instance next to the
			// expected interface name.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.norlebex.mobilesdk.chiavenna.RemoteControl"));
			return handle;
		}

		/// <summary>
		/// Frees the per-instance class reference before the base class lets go of the object
		/// handle. Zeroing the field afterwards makes a second call skip DeleteGlobalRef, so the
		/// same global reference is never deleted twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			// The guard covers instances whose class_ref was never set or was already released.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			// Cleared unconditionally so that ThresholdClass and any later checks see no stale
			// handle.
			this.class_ref = IntPtr.Zero;
			// Runs last, so the base class only releases the Java object after this class has
			// dropped its own reference.
			base.Dispose (disposing);
		}

		/// <summary>
		/// The handle passes through Validate before the base constructor stores it with the given
		/// ownership mode. The body then derives class_ref from the stored handle, so it must run
		/// after base construction.
		/// </summary>
		public IRemoteControlInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is only valid in the current JNI
			// frame, so it cannot be kept in a field.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			// Promoting it to a global reference lets class_ref outlive this call and remain
			// usable for later GetMethodID lookups on any thread.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			// The local reference is no longer needed once the global one exists; deleting it
			// keeps the JNI local reference table from filling up.
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed getActiveProgram path. It is static because the
		/// same callback serves every instance and is created only once.
		/// </summary>
		static Delegate cb_getActiveProgram;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates and caches the delegate that JNI invokes when Java calls getActiveProgram
		/// on an object backed by a managed implementation. Each later call returns the same
		/// instance. JNINativeWrapper wraps n_GetActiveProgram so that the call can be bridged from
		/// native code.
		/// </summary>
		static Delegate GetGetActiveProgramHandler ()
		{
			if (cb_getActiveProgram == null)
				cb_getActiveProgram = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetActiveProgram);
			return cb_getActiveProgram;
		}

		/// <summary>
		/// Resolves the managed object behind native__this with DoNotTransfer, because the JNI
		/// reference belongs to the calling Java frame, reads ActiveProgram, and returns it as a
		/// new local JNI reference that Java then owns.
		/// </summary>
		static IntPtr n_GetActiveProgram (IntPtr jnienv, IntPtr native__this)
		{
			// This lookup pattern repeats in every n_ method: the managed peer is found, not
			// created, and the incoming reference is left for JNI to release.
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A null program becomes a null JNI handle, so Java sees null rather than an error.
			return JNIEnv.ToLocalJniHandle (__this.ActiveProgram);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache of the Java getActiveProgram method ID. IntPtr.Zero means it has not
		/// been looked up yet. Each id_ field below follows the same rule.
		/// </summary>
		IntPtr id_getActiveProgram;
		/// <summary>
		/// Read-only wrapper over the Java getActiveProgram method; every read makes a fresh JNI
		/// call, so the value is never cached on the managed side.
		/// </summary>
		public global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram ActiveProgram {
			get {
				if (id_getActiveProgram == IntPtr.Zero)
					id_getActiveProgram = JNIEnv.GetMethodID (class_ref, "getActiveProgram", "()Lcom/norlebex/mobilesdk/chiavenna/RemoteControl$Program;");
				// The returned reference is local, and TransferLocalRef hands it to the resulting
				// wrapper, which disposes it. The wrapper is the existing managed peer if one is
				// registered for that Java object, otherwise a new one; a null result gives null.
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getActiveProgram), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Static callback cache for Java calls to getAmbientBalance, created on first use by the
		/// handler below.
		/// </summary>
		static Delegate cb_getAmbientBalance;
#pragma warning disable 0169
		static Delegate GetGetAmbientBalanceHandler ()
		{
			if (cb_getAmbientBalance == null)
				cb_getAmbientBalance = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetAmbientBalance);
			return cb_getAmbientBalance;
		}

		/// <summary>
		/// Forwards a Java getAmbientBalance call to the managed implementation. An int crosses JNI
		/// directly, so no handle conversion is needed.
		/// </summary>
		static int n_GetAmbientBalance (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.AmbientBalance;
		}
#pragma warning restore 0169

		/// <summary>
		/// Callback cache for the Java setAmbientBalance(int) entry point; the _I suffix marks the
		/// single int parameter.
		/// </summary>
		static Delegate cb_setAmbientBalance_I;
#pragma warning disable 0169
		static Delegate GetSetAmbientBalance_IHandler ()
		{
			if (cb_setAmbientBalance_I == null)
				cb_setAmbientBalance_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetAmbientBalance_I);
			return cb_setAmbientBalance_I;
		}

		/// <summary>
		/// The Java argument arrives as step and is written unchanged to the managed AmbientBalance
		/// setter; any range checking is left to that implementation.
		/// </summary>
		static void n_SetAmbientBalance_I (IntPtr jnienv, IntPtr native__this, int step)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.AmbientBalance = step;
		}
#pragma warning restore 0169

		/// <summary>
		/// Getter and setter resolve separate Java methods, so each direction keeps its own method
		/// ID cache.
		/// </summary>
		IntPtr id_getAmbientBalance;
		IntPtr id_setAmbientBalance_I;
		/// <summary>
		/// Int property that maps both ways onto the Java getAmbientBalance and setAmbientBalance
		/// methods; no bounds are applied here against AmbientBalanceMin or AmbientBalanceMax.
		/// </summary>
		public unsafe int AmbientBalance {
			get {
				if (id_getAmbientBalance == IntPtr.Zero)
					id_getAmbientBalance = JNIEnv.GetMethodID (class_ref, "getAmbientBalance", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getAmbientBalance);
			}
			set {
				if (id_setAmbientBalance_I == IntPtr.Zero)
					id_setAmbientBalance_I = JNIEnv.GetMethodID (class_ref, "setAmbientBalance", "(I)V");
				// A one-slot JValue buffer on the stack matches the "(I)V" descriptor: one int
				// argument and a void return. The buffer is only valid until the setter returns,
				// which is long enough for the synchronous JNI call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				// For example, setting AmbientBalance = 3 stores 3 in __args[0] and calls the Java
				// setter with that int.
				JNIEnv.CallVoidMethod (Handle, id_setAmbientBalance_I, __args);
			}
		}

		/// <summary>
		/// Callback cache for getAmbientBalanceMax, the upper bound that pairs with AmbientBalance.
		/// </summary>
		static Delegate cb_getAmbientBalanceMax;
#pragma warning disable 0169
		static Delegate GetGetAmbientBalanceMaxHandler ()
		{
			if (cb_getAmbientBalanceMax == null)
				cb_getAmbientBalanceMax = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetAmbientBalanceMax);
			return cb_getAmbientBalanceMax;
		}

		static int n_GetAmbientBalanceMax (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.AmbientBalanceMax;
		}
#pragma warning restore 0169

		IntPtr id_getAmbientBalanceMax;
		/// <summary>
		/// Each read calls Java getAmbientBalanceMax ("()I": no arguments, int result); the bound
		/// is not cached, so a change on the Java side is seen on the next read.
		/// </summary>
		public unsafe int AmbientBalanceMax {
			get {
				if (id_getAmbientBalanceMax == IntPtr.Zero)
					id_getAmbientBalanceMax = JNIEnv.GetMethodID (class_ref, "getAmbientBalanceMax", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getAmbientBalanceMax);
			}
		}

		/// <summary>
		/// Callback cache for getAmbientBalanceMin, the lower bound that pairs with
		/// AmbientBalanceMax.
		/// </summary>
		static Delegate cb_getAmbientBalanceMin;
#pragma warning disable 0169
		static Delegate GetGetAmbientBalanceMinHandler ()
		{
			if (cb_getAmbientBalanceMin == null)
				cb_getAmbientBalanceMin = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetAmbientBalanceMin);
			return cb_getAmbientBalanceMin;
		}

		static int n_GetAmbientBalanceMin (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.AmbientBalanceMin;
		}
#pragma warning restore 0169

		IntPtr id_getAmbientBalanceMin;
		/// <summary>
		/// Lower bound read from Java on each access; with AmbientBalanceMax it describes the range
		/// a caller can present for AmbientBalance, although the setter itself does not enforce it.
		/// </summary>
		public unsafe int AmbientBalanceMin {
			get {
				if (id_getAmbientBalanceMin == IntPtr.Zero)
					id_getAmbientBalanceMin = JNIEnv.GetMethodID (class_ref, "getAmbientBalanceMin", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getAmbientBalanceMin);
			}
		}

		/// <summary>
		/// Callback cache for the Java-to-managed getFittedPrograms path, which returns a list
		/// rather than a single object.
		/// </summary>
		static Delegate cb_getFittedPrograms;
#pragma warning disable 0169
		static Delegate GetGetFittedProgramsHandler ()
		{
			if (cb_getFittedPrograms == null)
				cb_getFittedPrograms = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFittedPrograms);
			return cb_getFittedPrograms;
		}

		/// <summary>
		/// Converts the managed IList into a Java list reference for the caller.
		/// JavaList.ToLocalJniHandle produces a local reference that the Java side then owns.
		/// </summary>
		static IntPtr n_GetFittedPrograms (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The element type is fixed as IRemoteControlProgram so that the list is built around
			// the program wrappers.
			return global::Android.Runtime.JavaList<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram>.ToLocalJniHandle (__this.FittedPrograms);
		}
#pragma warning restore 0169

		IntPtr id_getFittedPrograms;
		/// <summary>
		/// Exposes the java.util.List returned by getFittedPrograms as an IList of program
		/// wrappers; each read makes a new JNI call and wraps a new list.
		/// </summary>
		public global::System.Collections.Generic.IList<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram> FittedPrograms {
			get {
				if (id_getFittedPrograms == IntPtr.Zero)
					id_getFittedPrograms = JNIEnv.GetMethodID (class_ref, "getFittedPrograms", "()Ljava/util/List;");
				// FromJniHandle takes over the returned local reference (TransferLocalRef). The
				// resulting JavaList is backed by the Java list, and elements are wrapped as
				// IRemoteControlProgram when accessed.
				return global::Android.Runtime.JavaList<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram>.FromJniHandle (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getFittedPrograms), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Callback cache for the Java isDisposed query, separate from the managed Dispose(bool)
		/// path.
		/// </summary>
		static Delegate cb_isDisposed;
#pragma warning disable 0169
		static Delegate GetIsDisposedHandler ()
		{
			if (cb_isDisposed == null)
				cb_isDisposed = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsDisposed);
			return cb_isDisposed;
		}

		static bool n_IsDisposed (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsDisposed;
		}
#pragma warning restore 0169

		IntPtr id_isDisposed;
		/// <summary>
		/// Asks the Java object whether it is disposed by calling isDisposed ("()Z", a boolean
		/// result). It does not reflect whether this managed wrapper or its class_ref has been
		/// released.
		/// </summary>
		public unsafe bool IsDisposed {
			get {
				if (id_isDisposed == IntPtr.Zero)
					id_isDisposed = JNIEnv.GetMethodID (class_ref, "isDisposed", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_isDisposed);
			}
		}

		/// <summary>
		/// Callback cache for getProgramsOnToggle, the second list-returning member.
		/// </summary>
		static Delegate cb_getProgramsOnToggle;
#pragma warning disable 0169
		static Delegate GetGetProgramsOnToggleHandler ()
		{
			if (cb_getProgramsOnToggle == null)
				cb_getProgramsOnToggle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetProgramsOnToggle);
			return cb_getProgramsOnToggle;
		}

		static IntPtr n_GetProgramsOnToggle (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram>.ToLocalJniHandle (__this.ProgramsOnToggle);
		}
#pragma warning restore 0169

		IntPtr id_getProgramsOnToggle;
		/// <summary>
		/// Same list mechanism as FittedPrograms but bound to getProgramsOnToggle; the two lists
		/// come from separate Java calls and are not merged or compared here.
		/// </summary>
		public global::System.Collections.Generic.IList<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram> ProgramsOnToggle {
			get {
				if (id_getProgramsOnToggle == IntPtr.Zero)
					id_getProgramsOnToggle = JNIEnv.GetMethodID (class_ref, "getProgramsOnToggle", "()Ljava/util/List;");
				return global::Android.Runtime.JavaList<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram>.FromJniHandle (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getProgramsOnToggle), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Callback cache for getTinnitusNoiserVolume; this group mirrors the AmbientBalance value
		/// with its Min and Max bounds.
		/// </summary>
		static Delegate cb_getTinnitusNoiserVolume;
#pragma warning disable 0169
		static Delegate GetGetTinnitusNoiserVolumeHandler ()
		{
			if (cb_getTinnitusNoiserVolume == null)
				cb_getTinnitusNoiserVolume = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetTinnitusNoiserVolume);
			return cb_getTinnitusNoiserVolume;
		}

		static int n_GetTinnitusNoiserVolume (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.TinnitusNoiserVolume;
		}
#pragma warning restore 0169

		static Delegate cb_setTinnitusNoiserVolume_I;
#pragma warning disable 0169
		static Delegate GetSetTinnitusNoiserVolume_IHandler ()
		{
			if (cb_setTinnitusNoiserVolume_I == null)
				cb_setTinnitusNoiserVolume_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetTinnitusNoiserVolume_I);
			return cb_setTinnitusNoiserVolume_I;
		}

		/// <summary>
		/// As with AmbientBalance, the Java int arrives as step and goes straight to the managed
		/// setter.
		/// </summary>
		static void n_SetTinnitusNoiserVolume_I (IntPtr jnienv, IntPtr native__this, int step)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.TinnitusNoiserVolume = step;
		}
#pragma warning restore 0169

		IntPtr id_getTinnitusNoiserVolume;
		IntPtr id_setTinnitusNoiserVolume_I;
		/// <summary>
		/// Int property over the Java getTinnitusNoiserVolume and setTinnitusNoiserVolume methods,
		/// with separate cached method IDs for each direction and no clamping to the Min and Max
		/// values.
		/// </summary>
		public unsafe int TinnitusNoiserVolume {
			get {
				if (id_getTinnitusNoiserVolume == IntPtr.Zero)
					id_getTinnitusNoiserVolume = JNIEnv.GetMethodID (class_ref, "getTinnitusNoiserVolume", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getTinnitusNoiserVolume);
			}
			set {
				if (id_setTinnitusNoiserVolume_I == IntPtr.Zero)
					id_setTinnitusNoiserVolume_I = JNIEnv.GetMethodID (class_ref, "setTinnitusNoiserVolume", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				JNIEnv.CallVoidMethod (Handle, id_setTinnitusNoiserVolume_I, __args);
			}
		}

		/// <summary>
		/// Callback cache for getTinnitusNoiserVolumeMax.
		/// </summary>
		static Delegate cb_getTinnitusNoiserVolumeMax;
#pragma warning disable 0169
		static Delegate GetGetTinnitusNoiserVolumeMaxHandler ()
		{
			if (cb_getTinnitusNoiserVolumeMax == null)
				cb_getTinnitusNoiserVolumeMax = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetTinnitusNoiserVolumeMax);
			return cb_getTinnitusNoiserVolumeMax;
		}

		static int n_GetTinnitusNoiserVolumeMax (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.TinnitusNoiserVolumeMax;
		}
#pragma warning restore 0169

		IntPtr id_getTinnitusNoiserVolumeMax;
		/// <summary>
		/// Upper bound for TinnitusNoiserVolume, read from Java on every access.
		/// </summary>
		public unsafe int TinnitusNoiserVolumeMax {
			get {
				if (id_getTinnitusNoiserVolumeMax == IntPtr.Zero)
					id_getTinnitusNoiserVolumeMax = JNIEnv.GetMethodID (class_ref, "getTinnitusNoiserVolumeMax", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getTinnitusNoiserVolumeMax);
			}
		}

		/// <summary>
		/// Callback cache for getTinnitusNoiserVolumeMin.
		/// </summary>
		static Delegate cb_getTinnitusNoiserVolumeMin;
#pragma warning disable 0169
		static Delegate GetGetTinnitusNoiserVolumeMinHandler ()
		{
			if (cb_getTinnitusNoiserVolumeMin == null)
				cb_getTinnitusNoiserVolumeMin = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetTinnitusNoiserVolumeMin);
			return cb_getTinnitusNoiserVolumeMin;
		}

		static int n_GetTinnitusNoiserVolumeMin (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.TinnitusNoiserVolumeMin;
		}
#pragma warning restore 0169

		IntPtr id_getTinnitusNoiserVolumeMin;
		public unsafe int TinnitusNoiserVolumeMin {
			get {
				if (id_getTinnitusNoiserVolumeMin == IntPtr.Zero)
					id_getTinnitusNoiserVolumeMin = JNIEnv.GetMethodID (class_ref, "getTinnitusNoiserVolumeMin", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getTinnitusNoiserVolumeMin);
			}
		}

		/// <summary>
		/// Callback cache for getVolumeMax; this bound pairs with the per-side GetVolume,
		/// SetVolumeOnSide and SetVolumeOnBothSides methods.
		/// </summary>
		static Delegate cb_getVolumeMax;
#pragma warning disable 0169
		static Delegate GetGetVolumeMaxHandler ()
		{
			if (cb_getVolumeMax == null)
				cb_getVolumeMax = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetVolumeMax);
			return cb_getVolumeMax;
		}

		static int n_GetVolumeMax (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.VolumeMax;
		}
#pragma warning restore 0169

		IntPtr id_getVolumeMax;
		/// <summary>
		/// Read-only upper volume bound; it takes no side argument, so a single value covers both
		/// sides as far as this wrapper is concerned.
		/// </summary>
		public unsafe int VolumeMax {
			get {
				if (id_getVolumeMax == IntPtr.Zero)
					id_getVolumeMax = JNIEnv.GetMethodID (class_ref, "getVolumeMax", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getVolumeMax);
			}
		}

		/// <summary>
		/// Callback cache for getVolumeMin.
		/// </summary>
		static Delegate cb_getVolumeMin;
#pragma warning disable 0169
		static Delegate GetGetVolumeMinHandler ()
		{
			if (cb_getVolumeMin == null)
				cb_getVolumeMin = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetVolumeMin);
			return cb_getVolumeMin;
		}

		static int n_GetVolumeMin (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.VolumeMin;
		}
#pragma warning restore 0169

		IntPtr id_getVolumeMin;
		/// <summary>
		/// Lower volume bound, fetched from Java on each read with the "()I" descriptor.
		/// </summary>
		public unsafe int VolumeMin {
			get {
				if (id_getVolumeMin == IntPtr.Zero)
					id_getVolumeMin = JNIEnv.GetMethodID (class_ref, "getVolumeMin", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getVolumeMin);
			}
		}

		/// <summary>
		/// Callback cache for activateProgram. The long suffix spells out the JNI parameter type so
		/// that overloads with other parameters would get distinct names.
		/// </summary>
		static Delegate cb_activateProgram_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_;
#pragma warning disable 0169
		static Delegate GetActivateProgram_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_Handler ()
		{
			if (cb_activateProgram_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_ == null)
				cb_activateProgram_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ActivateProgram_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_);
			return cb_activateProgram_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_;
		}

		/// <summary>
		/// Both the target and the program argument are looked up with DoNotTransfer, since JNI
		/// still owns these references for the duration of the call.
		/// </summary>
		static void n_ActivateProgram_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_ (IntPtr jnienv, IntPtr native__this, IntPtr native_program)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A null native_program yields a null program, which is passed on to the managed
			// ActivateProgram as is.
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram program = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram> (native_program, JniHandleOwnership.DoNotTransfer);
			__this.ActivateProgram (program);
		}
#pragma warning restore 0169

		IntPtr id_activateProgram_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_;
		/// <summary>
		/// Passes a program wrapper to the Java activateProgram method. The program is typically
		/// one obtained from ActiveProgram, FittedPrograms or ProgramsOnToggle, so that its Handle
		/// refers to a Java Program object.
		/// </summary>
		public unsafe void ActivateProgram (global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram program)
		{
			if (id_activateProgram_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_ == IntPtr.Zero)
				id_activateProgram_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_ = JNIEnv.GetMethodID (class_ref, "activateProgram", "(Lcom/norlebex/mobilesdk/chiavenna/RemoteControl$Program;)V");
			JValue* __args = stackalloc JValue [1];
			// A null program is sent as a null JNI reference; otherwise the cast to
			// Java.Lang.Object exposes the underlying handle, which this call borrows without
			// transferring ownership.
			__args [0] = new JValue (program == null ? IntPtr.Zero : ((global::Java.Lang.Object) program).Handle);
			JNIEnv.CallVoidMethod (Handle, id_activateProgram_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_, __args);
		}

		/// <summary>
		/// Callback cache for connect(HDSide), first of the methods that take a side argument.
		/// </summary>
		static Delegate cb_connect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
#pragma warning disable 0169
		static Delegate GetConnect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler ()
		{
			if (cb_connect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == null)
				cb_connect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Connect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_);
			return cb_connect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		}

		/// <summary>
		/// Converts the incoming side reference to its managed HDSide wrapper before forwarding it;
		/// a null reference becomes a null side.
		/// </summary>
		static void n_Connect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_side)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			__this.Connect (side);
		}
#pragma warning restore 0169

		IntPtr id_connect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		/// <summary>
		/// Calls Java connect for one side, described by "(HDSide;)V": one object argument and no
		/// result. The call returns once the Java method returns, and any connection outcome must
		/// be read separately, for example through GetConnectionState.
		/// </summary>
		public unsafe void Connect (global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side)
		{
			if (id_connect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == IntPtr.Zero)
				id_connect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNIEnv.GetMethodID (class_ref, "connect", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)V");
			JValue* __args = stackalloc JValue [1];
			// This null-to-IntPtr.Zero mapping recurs in every side-taking method, so passing null
			// always reaches Java as a null HDSide.
			__args [0] = new JValue (side == null ? IntPtr.Zero : ((global::Java.Lang.Object) side).Handle);
			JNIEnv.CallVoidMethod (Handle, id_connect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_, __args);
		}

		/// <summary>
		/// Callback cache for disconnect(HDSide).
		/// </summary>
		static Delegate cb_disconnect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
#pragma warning disable 0169
		static Delegate GetDisconnect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler ()
		{
			if (cb_disconnect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == null)
				cb_disconnect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Disconnect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_);
			return cb_disconnect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		}

		static void n_Disconnect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_side)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			__this.Disconnect (side);
		}
#pragma warning restore 0169

		IntPtr id_disconnect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		/// <summary>
		/// Counterpart of Connect that calls Java disconnect for the given side with the same
		/// argument packing.
		/// </summary>
		public unsafe void Disconnect (global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side)
		{
			if (id_disconnect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == IntPtr.Zero)
				id_disconnect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNIEnv.GetMethodID (class_ref, "disconnect", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (side == null ? IntPtr.Zero : ((global::Java.Lang.Object) side).Handle);
			JNIEnv.CallVoidMethod (Handle, id_disconnect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_, __args);
		}

		/// <summary>
		/// Callback cache for the Java dispose method.
		/// </summary>
		static Delegate cb_dispose;
#pragma warning disable 0169
		static Delegate GetDisposeHandler ()
		{
			if (cb_dispose == null)
				cb_dispose = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Dispose);
			return cb_dispose;
		}

		/// <summary>
		/// Forwards a Java dispose call to the managed implementation's Dispose().
		/// </summary>
		static void n_Dispose (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Dispose ();
		}
#pragma warning restore 0169

		IntPtr id_dispose;
		/// <summary>
		/// Invokes the Java dispose method over JNI. It does not itself release class_ref, which
		/// only Dispose(bool) deletes; IsDisposed reports the Java-side state that this call
		/// affects.
		/// </summary>
		public unsafe void Dispose ()
		{
			if (id_dispose == IntPtr.Zero)
				id_dispose = JNIEnv.GetMethodID (class_ref, "dispose", "()V");
			JNIEnv.CallVoidMethod (Handle, id_dispose);
		}

		/// <summary>
		/// Callback cache for getAutoOn(HDSide), a boolean query made per side.
		/// </summary>
		static Delegate cb_getAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
#pragma warning disable 0169
		static Delegate GetGetAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler ()
		{
			if (cb_getAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == null)
				cb_getAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_GetAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_);
			return cb_getAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		}

		static bool n_GetAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_side)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			// The managed bool result is returned directly, because JNI booleans marshal as plain
			// values.
			bool __ret = __this.GetAutoOn (side);
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_getAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		/// <summary>
		/// Queries the Java getAutoOn for one side ("(HDSide;)Z" returns a boolean). It pairs with
		/// SetAutoOn, which writes the same setting.
		/// </summary>
		public unsafe bool GetAutoOn (global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side)
		{
			if (id_getAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == IntPtr.Zero)
				id_getAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNIEnv.GetMethodID (class_ref, "getAutoOn", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)Z");
			// A single slot is enough, because the side is the only argument.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (side == null ? IntPtr.Zero : ((global::Java.Lang.Object) side).Handle);
			var __rm = JNIEnv.CallBooleanMethod  (((global::Java.Lang.Object) this).Handle, id_getAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_, __args);
			return __rm;
		}

		/// <summary>
		/// Callback cache for getBluetoothDeviceName, the only member here that returns a string.
		/// </summary>
		static Delegate cb_getBluetoothDeviceName_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
#pragma warning disable 0169
		static Delegate GetGetBluetoothDeviceName_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler ()
		{
			if (cb_getBluetoothDeviceName_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == null)
				cb_getBluetoothDeviceName_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetBluetoothDeviceName_Lcom_norlebex_mobilesdk_chiavenna_HDSide_);
			return cb_getBluetoothDeviceName_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		}

		/// <summary>
		/// Marshals the managed string back to Java as a new string reference.
		/// </summary>
		static IntPtr n_GetBluetoothDeviceName_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_side)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			// JNIEnv.NewString creates a new local Java string that the calling Java frame then
			// owns.
			IntPtr __ret = JNIEnv.NewString (__this.GetBluetoothDeviceName (side));
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_getBluetoothDeviceName_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		/// <summary>
		/// Reads the Java device name for a side and converts it to a managed string.
		/// </summary>
		public unsafe string GetBluetoothDeviceName (global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side)
		{
			if (id_getBluetoothDeviceName_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == IntPtr.Zero)
				id_getBluetoothDeviceName_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNIEnv.GetMethodID (class_ref, "getBluetoothDeviceName", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)Ljava/lang/String;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (side == null ? IntPtr.Zero : ((global::Java.Lang.Object) side).Handle);
			// GetString copies the Java string into a managed string and, with TransferLocalRef,
			// releases the returned local reference; a null Java result gives a null string.
			string __ret = JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getBluetoothDeviceName_Lcom_norlebex_mobilesdk_chiavenna_HDSide_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Callback cache for getChargePercent(HDSide).
		/// </summary>
		static Delegate cb_getChargePercent_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
#pragma warning disable 0169
		static Delegate GetGetChargePercent_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler ()
		{
			if (cb_getChargePercent_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == null)
				cb_getChargePercent_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_GetChargePercent_Lcom_norlebex_mobilesdk_chiavenna_HDSide_);
			return cb_getChargePercent_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		}

		static int n_GetChargePercent_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_side)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.GetChargePercent (side);
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_getChargePercent_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		/// <summary>
		/// Returns the Java int for the side's charge without range checking; how the value relates
		/// to IsRechargeable and GetIsCharging is decided on the Java side.
		/// </summary>
		public unsafe int GetChargePercent (global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side)
		{
			if (id_getChargePercent_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == IntPtr.Zero)
				id_getChargePercent_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNIEnv.GetMethodID (class_ref, "getChargePercent", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (side == null ? IntPtr.Zero : ((global::Java.Lang.Object) side).Handle);
			var __rm = JNIEnv.CallIntMethod  (((global::Java.Lang.Object) this).Handle, id_getChargePercent_Lcom_norlebex_mobilesdk_chiavenna_HDSide_, __args);
			return __rm;
		}

		/// <summary>
		/// Callback cache for getConnectionState(HDSide).
		/// </summary>
		static Delegate cb_getConnectionState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
#pragma warning disable 0169
		static Delegate GetGetConnectionState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler ()
		{
			if (cb_getConnectionState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == null)
				cb_getConnectionState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetConnectionState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_);
			return cb_getConnectionState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		}

		static IntPtr n_GetConnectionState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_side)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			// The managed state object is turned into a new local JNI reference for Java; a null
			// state becomes a null handle.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetConnectionState (side));
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_getConnectionState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		/// <summary>
		/// Wraps the HdConnectionState object returned by Java getConnectionState for the given
		/// side. Because a state object is returned, callers compare wrapper instances or their
		/// values rather than ints.
		/// </summary>
		public unsafe global::Com.Norlebex.Mobilesdk.Menaggio.HdConnectionState GetConnectionState (global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side)
		{
			if (id_getConnectionState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == IntPtr.Zero)
				id_getConnectionState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNIEnv.GetMethodID (class_ref, "getConnectionState", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)Lcom/norlebex/mobilesdk/chiavenna/HdConnectionState;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (side == null ? IntPtr.Zero : ((global::Java.Lang.Object) side).Handle);
			// Ownership of the returned local reference moves to the resulting wrapper through
			// TransferLocalRef.
			global::Com.Norlebex.Mobilesdk.Menaggio.HdConnectionState __ret = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HdConnectionState> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getConnectionState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Callback cache for getDeviceInfo(HDSide).
		/// </summary>
		static Delegate cb_getDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
#pragma warning disable 0169
		static Delegate GetGetDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler ()
		{
			if (cb_getDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == null)
				cb_getDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_HDSide_);
			return cb_getDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		}

		static IntPtr n_GetDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_side)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.GetDeviceInfo (side));
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_getDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		/// <summary>
		/// Wraps the paired-device information object returned by Java for a side. The descriptor
		/// shows the return type is a nested PairedDeviceInfo type, exposed here as
		/// IMenaggioApiPairedDeviceInfo.
		/// </summary>
		public unsafe global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo GetDeviceInfo (global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side)
		{
			if (id_getDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == IntPtr.Zero)
				id_getDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNIEnv.GetMethodID (class_ref, "getDeviceInfo", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (side == null ? IntPtr.Zero : ((global::Java.Lang.Object) side).Handle);
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo __ret = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_HDSide_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Callback cache for getIsCharging(HDSide).
		/// </summary>
		static Delegate cb_getIsCharging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
#pragma warning disable 0169
		static Delegate GetGetIsCharging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler ()
		{
			if (cb_getIsCharging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == null)
				cb_getIsCharging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_GetIsCharging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_);
			return cb_getIsCharging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		}

		static bool n_GetIsCharging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_side)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.GetIsCharging (side);
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_getIsCharging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		/// <summary>
		/// Boolean charging flag for one side, read fresh from Java on each call.
		/// </summary>
		public unsafe bool GetIsCharging (global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side)
		{
			if (id_getIsCharging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == IntPtr.Zero)
				id_getIsCharging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNIEnv.GetMethodID (class_ref, "getIsCharging", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (side == null ? IntPtr.Zero : ((global::Java.Lang.Object) side).Handle);
			var __rm = JNIEnv.CallBooleanMethod  (((global::Java.Lang.Object) this).Handle, id_getIsCharging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_, __args);
			return __rm;
		}

		/// <summary>
		/// Callback cache for getMicAttenuation(HDSide).
		/// </summary>
		static Delegate cb_getMicAttenuation_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
#pragma warning disable 0169
		static Delegate GetGetMicAttenuation_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler ()
		{
			if (cb_getMicAttenuation_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == null)
				cb_getMicAttenuation_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_GetMicAttenuation_Lcom_norlebex_mobilesdk_chiavenna_HDSide_);
			return cb_getMicAttenuation_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		}

		static bool n_GetMicAttenuation_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_side)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.GetMicAttenuation (side);
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_getMicAttenuation_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		/// <summary>
		/// Reads the Java microphone attenuation flag for a side; SetMicAttenuationOnSide writes
		/// the same setting.
		/// </summary>
		public unsafe bool GetMicAttenuation (global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side)
		{
			if (id_getMicAttenuation_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == IntPtr.Zero)
				id_getMicAttenuation_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNIEnv.GetMethodID (class_ref, "getMicAttenuation", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (side == null ? IntPtr.Zero : ((global::Java.Lang.Object) side).Handle);
			var __rm = JNIEnv.CallBooleanMethod  (((global::Java.Lang.Object) this).Handle, id_getMicAttenuation_Lcom_norlebex_mobilesdk_chiavenna_HDSide_, __args);
			return __rm;
		}

		/// <summary>
		/// Callback cache for getVolume(HDSide).
		/// </summary>
		static Delegate cb_getVolume_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
#pragma warning disable 0169
		static Delegate GetGetVolume_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler ()
		{
			if (cb_getVolume_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == null)
				cb_getVolume_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_GetVolume_Lcom_norlebex_mobilesdk_chiavenna_HDSide_);
			return cb_getVolume_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		}

		static int n_GetVolume_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_side)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.GetVolume (side);
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_getVolume_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		/// <summary>
		/// Per-side Java volume value. Unlike VolumeMin and VolumeMax it needs a side, so the two
		/// sides can hold different values.
		/// </summary>
		public unsafe int GetVolume (global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side)
		{
			if (id_getVolume_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == IntPtr.Zero)
				id_getVolume_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNIEnv.GetMethodID (class_ref, "getVolume", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)I");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (side == null ? IntPtr.Zero : ((global::Java.Lang.Object) side).Handle);
			var __rm = JNIEnv.CallIntMethod  (((global::Java.Lang.Object) this).Handle, id_getVolume_Lcom_norlebex_mobilesdk_chiavenna_HDSide_, __args);
			return __rm;
		}

		/// <summary>
		/// Callback cache for isRechargeable(HDSide).
		/// </summary>
		static Delegate cb_isRechargeable_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
#pragma warning disable 0169
		static Delegate GetIsRechargeable_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler ()
		{
			if (cb_isRechargeable_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == null)
				cb_isRechargeable_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_IsRechargeable_Lcom_norlebex_mobilesdk_chiavenna_HDSide_);
			return cb_isRechargeable_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		}

		static bool n_IsRechargeable_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ (IntPtr jnienv, IntPtr native__this, IntPtr native_side)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.IsRechargeable (side);
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_isRechargeable_Lcom_norlebex_mobilesdk_chiavenna_HDSide_;
		/// <summary>
		/// Boolean from Java isRechargeable for the side; it is a separate call from
		/// GetChargePercent and GetIsCharging, and this wrapper does not link their results.
		/// </summary>
		public unsafe bool IsRechargeable (global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side)
		{
			if (id_isRechargeable_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ == IntPtr.Zero)
				id_isRechargeable_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ = JNIEnv.GetMethodID (class_ref, "isRechargeable", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (side == null ? IntPtr.Zero : ((global::Java.Lang.Object) side).Handle);
			var __rm = JNIEnv.CallBooleanMethod  (((global::Java.Lang.Object) this).Handle, id_isRechargeable_Lcom_norlebex_mobilesdk_chiavenna_HDSide_, __args);
			return __rm;
		}

		/// <summary>
		/// Callback cache for readBatteryState, the first of the two methods that take both a side
		/// and a callback.
		/// </summary>
		static Delegate cb_readBatteryState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryStateCallback_;
#pragma warning disable 0169
		static Delegate GetReadBatteryState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryStateCallback_Handler ()
		{
			if (cb_readBatteryState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryStateCallback_ == null)
				cb_readBatteryState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryStateCallback_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_ReadBatteryState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryStateCallback_);
			return cb_readBatteryState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryStateCallback_;
		}

		/// <summary>
		/// Looks up managed peers for the target, the side and the callback, all with
		/// DoNotTransfer, then passes the managed readout result back as a new local reference.
		/// </summary>
		static IntPtr n_ReadBatteryState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryStateCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_side, IntPtr native__callback)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryStateCallback callback = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryStateCallback> (native__callback, JniHandleOwnership.DoNotTransfer);
			// The managed result object is converted with ToLocalJniHandle, so a null result
			// reaches Java as null.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.ReadBatteryState (side, callback));
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_readBatteryState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryStateCallback_;
		/// <summary>
		/// Calls Java readBatteryState with a side and a battery-state callback and returns the
		/// RemoteControlReadoutResult wrapper. Nothing here shows when or on which thread the
		/// callback runs; that is decided by the Java implementation.
		/// </summary>
		public unsafe global::Com.Norlebex.Mobilesdk.Menaggio.RemoteControlReadoutResult ReadBatteryState (global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side, global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryStateCallback callback)
		{
			if (id_readBatteryState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryStateCallback_ == IntPtr.Zero)
				id_readBatteryState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryStateCallback_ = JNIEnv.GetMethodID (class_ref, "readBatteryState", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;Lcom/norlebex/mobilesdk/chiavenna/RemoteControl$BatteryStateCallback;)Lcom/norlebex/mobilesdk/chiavenna/RemoteControlReadoutResult;");
			// Two slots, in the order of the Java signature: side first, then callback.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (side == null ? IntPtr.Zero : ((global::Java.Lang.Object) side).Handle);
			__args [1] = new JValue (callback == null ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			// For example, ReadBatteryState(side, cb) sends the handles of side and cb, and the
			// Java result object comes back as a local reference that the new wrapper takes over.
			global::Com.Norlebex.Mobilesdk.Menaggio.RemoteControlReadoutResult __ret = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.RemoteControlReadoutResult> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_readBatteryState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryStateCallback_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Callback cache for readDataLogging, which has the same shape as readBatteryState but a
		/// different callback type.
		/// </summary>
		static Delegate cb_readDataLogging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLoggingCallback_;
#pragma warning disable 0169
		static Delegate GetReadDataLogging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLoggingCallback_Handler ()
		{
			if (cb_readDataLogging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLoggingCallback_ == null)
				cb_readDataLogging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLoggingCallback_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_ReadDataLogging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLoggingCallback_);
			return cb_readDataLogging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLoggingCallback_;
		}

		static IntPtr n_ReadDataLogging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLoggingCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_side, IntPtr native__callback)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLoggingCallback callback = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLoggingCallback> (native__callback, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.ReadDataLogging (side, callback));
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_readDataLogging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLoggingCallback_;
		/// <summary>
		/// Requests a data-logging readout for a side, passing the callback's Java handle or null,
		/// and returns a wrapped readout result built in the same way as ReadBatteryState.
		/// </summary>
		public unsafe global::Com.Norlebex.Mobilesdk.Menaggio.RemoteControlReadoutResult ReadDataLogging (global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side, global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLoggingCallback callback)
		{
			if (id_readDataLogging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLoggingCallback_ == IntPtr.Zero)
				id_readDataLogging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLoggingCallback_ = JNIEnv.GetMethodID (class_ref, "readDataLogging", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;Lcom/norlebex/mobilesdk/chiavenna/RemoteControl$DataLoggingCallback;)Lcom/norlebex/mobilesdk/chiavenna/RemoteControlReadoutResult;");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (side == null ? IntPtr.Zero : ((global::Java.Lang.Object) side).Handle);
			__args [1] = new JValue (callback == null ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			global::Com.Norlebex.Mobilesdk.Menaggio.RemoteControlReadoutResult __ret = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.RemoteControlReadoutResult> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_readDataLogging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLoggingCallback_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Callback cache for setAutoOn(HDSide, boolean); the Z suffix is the JNI code for boolean.
		/// </summary>
		static Delegate cb_setAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z;
#pragma warning disable 0169
		static Delegate GetSetAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ZHandler ()
		{
			if (cb_setAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z == null)
				cb_setAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool>) n_SetAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z);
			return cb_setAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z;
		}

		/// <summary>
		/// The JNI boolean arrives as a managed bool and goes to the implementation together with
		/// the wrapped side.
		/// </summary>
		static void n_SetAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_side, bool autoOn)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			__this.SetAutoOn (side, autoOn);
		}
#pragma warning restore 0169

		IntPtr id_setAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z;
		/// <summary>
		/// Writes the Java auto-on flag for a side using "(HDSide;Z)V": an object, then a boolean,
		/// with no result.
		/// </summary>
		public unsafe void SetAutoOn (global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side, bool autoOn)
		{
			if (id_setAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z == IntPtr.Zero)
				id_setAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z = JNIEnv.GetMethodID (class_ref, "setAutoOn", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;Z)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (side == null ? IntPtr.Zero : ((global::Java.Lang.Object) side).Handle);
			// JValue(bool) stores the value as a JNI boolean in the second slot, matching the Z in
			// the descriptor.
			__args [1] = new JValue (autoOn);
			JNIEnv.CallVoidMethod (Handle, id_setAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z, __args);
		}

		/// <summary>
		/// Callback cache for setMicAttenuationOnSide(HDSide, boolean).
		/// </summary>
		static Delegate cb_setMicAttenuationOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z;
#pragma warning disable 0169
		static Delegate GetSetMicAttenuationOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ZHandler ()
		{
			if (cb_setMicAttenuationOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z == null)
				cb_setMicAttenuationOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool>) n_SetMicAttenuationOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z);
			return cb_setMicAttenuationOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z;
		}

		static void n_SetMicAttenuationOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_side, bool enabled)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			__this.SetMicAttenuationOnSide (side, enabled);
		}
#pragma warning restore 0169

		IntPtr id_setMicAttenuationOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z;
		/// <summary>
		/// Sets microphone attenuation for one side, packing the side and the flag in the same
		/// order as SetAutoOn.
		/// </summary>
		public unsafe void SetMicAttenuationOnSide (global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side, bool enabled)
		{
			if (id_setMicAttenuationOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z == IntPtr.Zero)
				id_setMicAttenuationOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z = JNIEnv.GetMethodID (class_ref, "setMicAttenuationOnSide", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;Z)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (side == null ? IntPtr.Zero : ((global::Java.Lang.Object) side).Handle);
			__args [1] = new JValue (enabled);
			JNIEnv.CallVoidMethod (Handle, id_setMicAttenuationOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z, __args);
		}

		/// <summary>
		/// Callback cache for setVolumeOnBothSides(int), the only volume setter with no side
		/// argument.
		/// </summary>
		static Delegate cb_setVolumeOnBothSides_I;
#pragma warning disable 0169
		static Delegate GetSetVolumeOnBothSides_IHandler ()
		{
			if (cb_setVolumeOnBothSides_I == null)
				cb_setVolumeOnBothSides_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetVolumeOnBothSides_I);
			return cb_setVolumeOnBothSides_I;
		}

		static void n_SetVolumeOnBothSides_I (IntPtr jnienv, IntPtr native__this, int step)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetVolumeOnBothSides (step);
		}
#pragma warning restore 0169

		IntPtr id_setVolumeOnBothSides_I;
		/// <summary>
		/// Sends one volume step to Java setVolumeOnBothSides; the step is not clamped here to
		/// VolumeMin and VolumeMax.
		/// </summary>
		public unsafe void SetVolumeOnBothSides (int step)
		{
			if (id_setVolumeOnBothSides_I == IntPtr.Zero)
				id_setVolumeOnBothSides_I = JNIEnv.GetMethodID (class_ref, "setVolumeOnBothSides", "(I)V");
			JValue* __args = stackalloc JValue [1];
			// For example, SetVolumeOnBothSides(4) puts 4 in the only slot, and the Java method
			// receives 4.
			__args [0] = new JValue (step);
			JNIEnv.CallVoidMethod (Handle, id_setVolumeOnBothSides_I, __args);
		}

		static Delegate cb_setVolumeOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_I;
#pragma warning disable 0169
		static Delegate GetSetVolumeOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_IHandler ()
		{
			if (cb_setVolumeOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_I == null)
				cb_setVolumeOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_SetVolumeOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_I);
			return cb_setVolumeOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_I;
		}

		static void n_SetVolumeOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_I (IntPtr jnienv, IntPtr native__this, IntPtr native_side, int step)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			__this.SetVolumeOnSide (side, step);
		}
#pragma warning restore 0169

		IntPtr id_setVolumeOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_I;
		/// <summary>
		/// Per-side volume setter. SetVolumeOnSide(side, 5) packs the side handle into slot 0 and
		/// the int 5 into slot 1 and calls the Java "(HDSide;I)V" method, so the other side is left
		/// to the Java implementation.
		/// </summary>
		public unsafe void SetVolumeOnSide (global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side, int step)
		{
			if (id_setVolumeOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_I == IntPtr.Zero)
				id_setVolumeOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_I = JNIEnv.GetMethodID (class_ref, "setVolumeOnSide", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;I)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (side == null ? IntPtr.Zero : ((global::Java.Lang.Object) side).Handle);
			// The step follows the side, in the order fixed by the Java signature; swapping the
			// slots would pass an int where Java expects an object reference.
			__args [1] = new JValue (step);
			JNIEnv.CallVoidMethod (Handle, id_setVolumeOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_I, __args);
		}

	}
}
