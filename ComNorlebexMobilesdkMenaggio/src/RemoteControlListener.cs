/*
 * Exposes a Java remote-control listener and program object to .NET code on Android. Two
 * event-argument classes carry a hearing-device side plus either a disconnect reason or a charging
 * flag. The listener implementor is created as a new Java object and, when Java calls one of its
 * methods, raises the matching .NET handler with the stored sender. The program invoker wraps an
 * existing Java object handle as IRemoteControlProgram: it checks the object's class when
 * constructed, keeps a global reference to that class, and calls the Java getters through method
 * IDs that are looked up on first use. Its static n_ methods carry calls from Java back to a
 * managed implementation.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Norlebex.Mobilesdk.Menaggio
{
	/// <summary>
	/// Values are set only in the constructor and exposed read-only, so handlers of
	/// OnConnectionClosedHandler cannot change what other subscribers see.
	/// </summary>
	public class RemoteControlListenerOnConnectionClosedEventArgs : EventArgs
	{
		private HDSide side;
		private DisconnectReason reason;

		public RemoteControlListenerOnConnectionClosedEventArgs(HDSide side, DisconnectReason reason)
		{
			this.side = side;
			this.reason = reason;
		}
		public HDSide Side
		{
			get { return side; }
		}
		public DisconnectReason Reason
		{
			get { return reason; }
		}
	}

	/// <summary>
	/// Read-only payload for OnIsChargingChangedHandler, built once per Java callback.
	/// </summary>
	public class IsChargingChangedEventArgs : EventArgs
	{
		private HDSide side;
		private bool isCharging;

		public IsChargingChangedEventArgs(HDSide side, bool isCharging)
		{
			this.side = side;
			this.isCharging = isCharging;
		}
		public HDSide Side
		{
			get { return side; }
		}
		public bool IsCharging
		{
			get { return isCharging; }
		}
	}

	/// <summary>
	/// Java callbacks on an instance of the registered Java class arrive at the public methods of
	/// this class.
	/// </summary>
	[global::Android.Runtime.Register ("mono/com/norlebex/mobilesdk/chiavenna/RemoteControl_ListenerImplementor")]
	internal sealed class IRemoteControlListenerImplementor : global::Java.Lang.Object, global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListener {
		object sender;

		/// <summary>
		/// The base call starts a Java instance with the no-argument constructor signature "()V"
		/// and takes over its local reference; FinishCreateInstance must run before the object is
		/// used. The stored sender becomes the first argument of every handler raised below.
		/// </summary>
		public IRemoteControlListenerImplementor (object sender) :
			base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/norlebex/mobilesdk/chiavenna/RemoteControl_ListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
			this.sender = sender;
		}

		public EventHandler<ChargePercentChangedEventArgs> OnChargePercentChangedHandler;
		public void OnChargePercentChanged (HDSide side, sbyte chargePercent)
		{
			// The handler is copied to a local before the null check, so clearing the field
			// between the check and the call cannot cause a NullReferenceException; with no
			// handler the callback is silently dropped.
			var __h = OnChargePercentChangedHandler;
			if (__h != null)
				__h (sender, new ChargePercentChangedEventArgs(side, chargePercent));
		}

		public EventHandler<RemoteControlListenerOnConnectionCompletedEventArgs> OnConnectCompletedHandler;
		public void OnConnectCompleted (HDSide side, ConnectionFailureReason reason)
		{
			var __h = OnConnectCompletedHandler;
			if (__h != null)
				__h (sender, new RemoteControlListenerOnConnectionCompletedEventArgs(side, reason));
		}

		public EventHandler<RemoteControlListenerOnConnectionClosedEventArgs> OnConnectionClosedHandler;
		public void OnConnectionClosed (HDSide side, DisconnectReason reason)
		{
			var __h = OnConnectionClosedHandler;
			if (__h != null)
				__h (sender, new RemoteControlListenerOnConnectionClosedEventArgs(side, reason));
		}

		/// <summary>
		/// This event carries no side or reason, so handlers receive a new, empty EventArgs on each
		/// call.
		/// </summary>
		public EventHandler OnHearingSystemStateChangedHandler;
		public void OnHearingSystemStateChanged ()
		{
			var __h = OnHearingSystemStateChangedHandler;
			if (__h != null)
				__h (sender, new EventArgs());
		}

		public EventHandler<IsChargingChangedEventArgs> OnIsChargingChangedHandler;
		public void OnIsChargingChanged (HDSide side, bool isCharging)
		{
			var __h = OnIsChargingChangedHandler;
			if (__h != null)
				__h (sender, new IsChargingChangedEventArgs(side, isCharging));
		}

		/// <summary>
		/// Returns true only when all five handler fields are null, meaning no subscriber is left
		/// for any callback.
		/// </summary>
		internal static bool __IsEmpty (IRemoteControlListenerImplementor value)
		{
			return value.OnChargePercentChangedHandler == null &&  value.OnConnectCompletedHandler == null &&  value.OnConnectionClosedHandler == null &&  value.OnHearingSystemStateChangedHandler == null &&  value.OnIsChargingChangedHandler == null;
		}
	}

	/// <summary>
	/// DoNotGenerateAcw=true means no Java wrapper class is produced; this class only wraps Java
	/// objects that already exist.
	/// </summary>
	[global::Android.Runtime.Register ("com/norlebex/mobilesdk/chiavenna/RemoteControl$Program", DoNotGenerateAcw=true)]
	internal class IRemoteControlProgramInvoker : global::Java.Lang.Object, global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram {
		/// <summary>
		/// Shared per type; java_class_ref and ThresholdType are both taken from these members.
		/// </summary>
		internal static readonly JniPeerMembers _members = new JniPeerMembers ("com/norlebex/mobilesdk/chiavenna/RemoteControl$Program", typeof (IRemoteControlProgramInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the class of the wrapped object itself, held in class_ref, rather than the
		/// static interface class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor, so a handle whose object is not a
		/// RemoteControl.Program is rejected with an InvalidCastException naming its real Java
		/// class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.norlebex.mobilesdk.chiavenna.RemoteControl.Program"));
			return handle;
		}

		/// <summary>
		/// The global class reference is deleted at most once; zeroing it keeps a second Dispose
		/// from deleting it again.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IRemoteControlProgramInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The object's class comes back as a local reference; it is promoted to a global one
			// so it stays valid across later calls, and the local one is freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_hasAmbientBalance;
		/// <summary>
		/// Creates the delegate for n_HasAmbientBalance on first request and caches it in a static
		/// field; the other getters follow the same pattern.
		/// </summary>
		static Delegate GetHasAmbientBalanceHandler ()
		{
			if (cb_hasAmbientBalance == null)
				cb_hasAmbientBalance = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_HasAmbientBalance);
			return cb_hasAmbientBalance;
		}

		/// <summary>
		/// Path for calls coming from Java: finds the managed object for the handle without taking
		/// ownership and returns its property value.
		/// </summary>
		static bool n_HasAmbientBalance (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HasAmbientBalance;
		}
#pragma warning disable 0169
		IntPtr id_hasAmbientBalance;
		public bool HasAmbientBalance {
			get {
				// The method ID is looked up once per instance on class_ref and reused; "()Z" is
				// the JNI signature of a boolean method with no arguments.
				if (id_hasAmbientBalance == IntPtr.Zero)
					id_hasAmbientBalance = JNIEnv.GetMethodID (class_ref, "hasAmbientBalance", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_hasAmbientBalance);
			}
		}

		static Delegate cb_hasTinnitusNoiser;
		static Delegate GetHasTinnitusNoiserHandler ()
		{
			if (cb_hasTinnitusNoiser == null)
				cb_hasTinnitusNoiser = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_HasTinnitusNoiser);
			return cb_hasTinnitusNoiser;
		}

		static bool n_HasTinnitusNoiser (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HasTinnitusNoiser;
		}
#pragma warning disable 0169
		IntPtr id_hasTinnitusNoiser;
		public bool HasTinnitusNoiser {
			get {
				// Same lazy lookup as HasAmbientBalance, against the Java method
				// hasTinnitusNoiser.
				if (id_hasTinnitusNoiser == IntPtr.Zero)
					id_hasTinnitusNoiser = JNIEnv.GetMethodID (class_ref, "hasTinnitusNoiser", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_hasTinnitusNoiser);
			}
		}

		static Delegate cb_getIndex;
		static Delegate GetGetIndexHandler ()
		{
			if (cb_getIndex == null)
				cb_getIndex = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetIndex);
			return cb_getIndex;
		}

		/// <summary>
		/// Returns the managed object's Index to the Java caller.
		/// </summary>
		static int n_GetIndex (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Index;
		}
#pragma warning disable 0169
		IntPtr id_getIndex;
		public int Index {
			get {
				// "()I" is the JNI signature of an int method with no arguments; the Java value is
				// returned unchanged.
				if (id_getIndex == IntPtr.Zero)
					id_getIndex = JNIEnv.GetMethodID (class_ref, "getIndex", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getIndex);
			}
		}

		static Delegate cb_getProgramType;
		static Delegate GetGetProgramTypeHandler ()
		{
			if (cb_getProgramType == null)
				cb_getProgramType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetProgramType);
			return cb_getProgramType;
		}

		static int n_GetProgramType (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ProgramType;
		}
#pragma warning disable 0169
		IntPtr id_getProgramType;
		/// <summary>
		/// The program type is passed through as the raw int from getProgramType, with no mapping
		/// applied.
		/// </summary>
		public int ProgramType {
			get {
				if (id_getProgramType == IntPtr.Zero)
					id_getProgramType = JNIEnv.GetMethodID (class_ref, "getProgramType", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getProgramType);
			}
		}
	}
}
