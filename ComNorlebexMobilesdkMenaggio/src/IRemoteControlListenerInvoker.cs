/*
 * Bridges Java RemoteControl$Listener objects and the managed IRemoteControlListener in both
 * directions for five callbacks: charge percent, connect completion, connection closed, hearing
 * system state and charging state. A Java listener wrapped here is checked against the interface,
 * and its runtime class is kept in a global reference. Each outbound call resolves and caches a
 * method ID on first use, then invokes it with arguments in Java order. For a managed listener,
 * Java calls the static n_ handlers, which wrap the raw handles without taking ownership and
 * forward to the managed method. Lookups that have not yet run depend on class_ref, which Dispose
 * zeroes.
 */
using System;
using Android.Bluetooth;
using Android.Content;
using Android.Runtime;
using Android.Widget;

namespace Com.Norlebex.Mobilesdk.Menaggio {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.Listener']"
	[global::Android.Runtime.Register ("com/norlebex/mobilesdk/chiavenna/RemoteControl$Listener", DoNotGenerateAcw=true)]
	internal class IRemoteControlListenerInvoker : Java.Lang.Object, Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListener {
		
		/// <summary>
		/// The JNI name uses $ for the nested Listener interface, while the message in Validate
		/// uses the dotted Java form of the same name.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("com/norlebex/mobilesdk/chiavenna/RemoteControl$Listener", typeof (IRemoteControlListenerInvoker));
		
		/// <summary>
		/// Interface class shared by all instances, used only to test that a handle implements
		/// Listener.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
		
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		
		/// <summary>
		/// Returns the class captured in the constructor, which is zero after Dispose.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}
		
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
		
		/// <summary>
		/// Global reference to the listener's concrete class; every GetMethodID in this type
		/// resolves against it.
		/// </summary>
		IntPtr class_ref;
		
		/// <summary>
		/// Returns the wrapper typed as the interface; transfer tells the runtime whether to adopt
		/// or leave the caller's reference.
		/// </summary>
		public static new IRemoteControlListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListener> (handle, transfer);
		}
		
		/// <summary>
		/// Evaluated as the base constructor's argument, so it runs before any wrapper state
		/// exists; a handle of another type throws InvalidCastException naming its actual Java
		/// class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.norlebex.mobilesdk.chiavenna.RemoteControl.Listener"));
			return handle;
		}
		
		/// <summary>
		/// Releases the global class reference before base cleanup; the zero check and reset make
		/// repeated disposal delete it only once.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// GetObjectClass needs Handle, which is available only after the base constructor; its
		/// local reference is promoted to a global one for use across calls and then freed.
		/// </summary>
		public IRemoteControlListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
		
		/// <summary>
		/// Cached across instances; the wrapped delegate takes IntPtr for the environment, listener
		/// and side, plus sbyte for the Java byte.
		/// </summary>
		static Delegate cb_onChargePercentChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_B;
#pragma warning disable 0169
		static Delegate GetOnChargePercentChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_BHandler ()
		{
			if (cb_onChargePercentChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_B == null)
				cb_onChargePercentChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_B = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, sbyte>) n_OnChargePercentChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_B);
			return cb_onChargePercentChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_B;
		}
		
		/// <summary>
		/// A Java byte is signed, so the percent arrives as an sbyte in the range -128..127; a
		/// reading of 80 passes through as 80 with no conversion. The side handle is wrapped with
		/// DoNotTransfer because the JNI caller still owns it.
		/// </summary>
		static void n_OnChargePercentChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_B (IntPtr jnienv, IntPtr native__this, IntPtr native_side, sbyte chargePercent)
		{
			Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListener __this = global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			__this.OnChargePercentChanged (side, chargePercent);
		}
#pragma warning restore 0169
		
		/// <summary>
		/// Per-instance cache, zero until the first OnChargePercentChanged call.
		/// </summary>
		IntPtr id_onChargePercentChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_B;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.Listener']/method[@name='onChargePercentChanged' and count(parameter)=2 and parameter[1][@type='com.norlebex.mobilesdk.chiavenna.HDSide'] and parameter[2][@type='byte']]"
		public unsafe void OnChargePercentChanged (Com.Norlebex.Mobilesdk.Menaggio.HDSide side, sbyte chargePercent)
		{
			// In the descriptor, B is a Java byte and V a void return; the sbyte parameter matches
			// that B, and a changed signature would make the lookup fail.
			if (id_onChargePercentChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_B == IntPtr.Zero)
				id_onChargePercentChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_B = JNIEnv.GetMethodID (class_ref, "onChargePercentChanged", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;B)V");
			// Two slots in Java order: the side handle first, then the byte value.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (side);
			__args [1] = new JValue (chargePercent);
			JNIEnv.CallVoidMethod (Handle, id_onChargePercentChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_B, __args);
		}
		
		static Delegate cb_onConnectCompleted_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_ConnectionFailureReason_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate once; its four IntPtr parameters cover the environment, the
		/// listener, the side and the reason.
		/// </summary>
		static Delegate GetOnConnectCompleted_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_ConnectionFailureReason_Handler ()
		{
			if (cb_onConnectCompleted_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_ConnectionFailureReason_ == null)
				cb_onConnectCompleted_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_ConnectionFailureReason_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnConnectCompleted_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_ConnectionFailureReason_);
			return cb_onConnectCompleted_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_ConnectionFailureReason_;
		}
		
		/// <summary>
		/// Both reason and side arrive as Java object handles, so each is mapped to its managed
		/// wrapper without taking ownership before the managed listener is called.
		/// </summary>
		static void n_OnConnectCompleted_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_ConnectionFailureReason_ (IntPtr jnienv, IntPtr native__this, IntPtr native_side, IntPtr native_reason)
		{
			Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListener __this = global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason reason = global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason> (native_reason, JniHandleOwnership.DoNotTransfer);
			__this.OnConnectCompleted (side, reason);
		}
#pragma warning restore 0169
		
		IntPtr id_onConnectCompleted_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_ConnectionFailureReason_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.Listener']/method[@name='onConnectCompleted' and count(parameter)=2 and parameter[1][@type='com.norlebex.mobilesdk.chiavenna.HDSide'] and parameter[2][@type='com.norlebex.mobilesdk.chiavenna.ConnectionFailureReason']]"
		public unsafe void OnConnectCompleted (Com.Norlebex.Mobilesdk.Menaggio.HDSide side, Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason reason)
		{
			// The descriptor lists HDSide then ConnectionFailureReason, and the order of __args
			// must follow it.
			if (id_onConnectCompleted_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_ConnectionFailureReason_ == IntPtr.Zero)
				id_onConnectCompleted_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_ConnectionFailureReason_ = JNIEnv.GetMethodID (class_ref, "onConnectCompleted", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;Lcom/norlebex/mobilesdk/chiavenna/ConnectionFailureReason;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (side);
			__args [1] = new JValue (reason);
			JNIEnv.CallVoidMethod (Handle, id_onConnectCompleted_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_ConnectionFailureReason_, __args);
		}
		
		static Delegate cb_onConnectionClosed_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_DisconnectReason_;
#pragma warning disable 0169
		static Delegate GetOnConnectionClosed_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_DisconnectReason_Handler ()
		{
			if (cb_onConnectionClosed_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_DisconnectReason_ == null)
				cb_onConnectionClosed_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_DisconnectReason_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnConnectionClosed_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_DisconnectReason_);
			return cb_onConnectionClosed_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_DisconnectReason_;
		}
		
		/// <summary>
		/// Follows the same steps as connect completion, with DisconnectReason as the second
		/// wrapped argument.
		/// </summary>
		static void n_OnConnectionClosed_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_DisconnectReason_ (IntPtr jnienv, IntPtr native__this, IntPtr native_side, IntPtr native_reason)
		{
			Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListener __this = global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			Com.Norlebex.Mobilesdk.Menaggio.DisconnectReason reason = global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.DisconnectReason> (native_reason, JniHandleOwnership.DoNotTransfer);
			__this.OnConnectionClosed (side, reason);
		}
#pragma warning restore 0169
		
		IntPtr id_onConnectionClosed_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_DisconnectReason_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.Listener']/method[@name='onConnectionClosed' and count(parameter)=2 and parameter[1][@type='com.norlebex.mobilesdk.chiavenna.HDSide'] and parameter[2][@type='com.norlebex.mobilesdk.chiavenna.DisconnectReason']]"
		public unsafe void OnConnectionClosed (Com.Norlebex.Mobilesdk.Menaggio.HDSide side, Com.Norlebex.Mobilesdk.Menaggio.DisconnectReason reason)
		{
			// Resolved once per instance; this descriptor differs from the onConnectCompleted one
			// only in its second type.
			if (id_onConnectionClosed_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_DisconnectReason_ == IntPtr.Zero)
				id_onConnectionClosed_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_DisconnectReason_ = JNIEnv.GetMethodID (class_ref, "onConnectionClosed", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;Lcom/norlebex/mobilesdk/chiavenna/DisconnectReason;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (side);
			__args [1] = new JValue (reason);
			JNIEnv.CallVoidMethod (Handle, id_onConnectionClosed_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_DisconnectReason_, __args);
		}
		
		static Delegate cb_onHearingSystemStateChanged;
#pragma warning disable 0169
		/// <summary>
		/// The delegate takes only the environment and the listener handle, since this callback
		/// carries no data.
		/// </summary>
		static Delegate GetOnHearingSystemStateChangedHandler ()
		{
			if (cb_onHearingSystemStateChanged == null)
				cb_onHearingSystemStateChanged = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnHearingSystemStateChanged);
			return cb_onHearingSystemStateChanged;
		}
		
		/// <summary>
		/// There are no arguments to convert; only the listener itself is looked up before the
		/// call.
		/// </summary>
		static void n_OnHearingSystemStateChanged (IntPtr jnienv, IntPtr native__this)
		{
			Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListener __this = global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnHearingSystemStateChanged ();
		}
#pragma warning restore 0169
		
		IntPtr id_onHearingSystemStateChanged;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.Listener']/method[@name='onHearingSystemStateChanged' and count(parameter)=0]"
		public void OnHearingSystemStateChanged ()
		{
			// ()V means no parameters and no return value, so the call needs no argument buffer.
			if (id_onHearingSystemStateChanged == IntPtr.Zero)
				id_onHearingSystemStateChanged = JNIEnv.GetMethodID (class_ref, "onHearingSystemStateChanged", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onHearingSystemStateChanged);
		}
		
		/// <summary>
		/// Cached delegate whose last parameter is a bool standing in for the Java boolean.
		/// </summary>
		static Delegate cb_onIsChargingChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z;
#pragma warning disable 0169
		static Delegate GetOnIsChargingChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ZHandler ()
		{
			if (cb_onIsChargingChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z == null)
				cb_onIsChargingChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool>) n_OnIsChargingChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z);
			return cb_onIsChargingChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z;
		}
		
		/// <summary>
		/// The boolean arrives already converted, so only the side handle needs wrapping.
		/// </summary>
		static void n_OnIsChargingChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_side, bool isCharging)
		{
			Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListener __this = global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			__this.OnIsChargingChanged (side, isCharging);
		}
#pragma warning restore 0169
		
		IntPtr id_onIsChargingChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.Listener']/method[@name='onIsChargingChanged' and count(parameter)=2 and parameter[1][@type='com.norlebex.mobilesdk.chiavenna.HDSide'] and parameter[2][@type='boolean']]"
		public unsafe void OnIsChargingChanged (Com.Norlebex.Mobilesdk.Menaggio.HDSide side, bool isCharging)
		{
			// Z in the descriptor is a Java boolean and must match the bool placed in the second
			// argument slot.
			if (id_onIsChargingChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z == IntPtr.Zero)
				id_onIsChargingChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z = JNIEnv.GetMethodID (class_ref, "onIsChargingChanged", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;Z)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (side);
			__args [1] = new JValue (isCharging);
			JNIEnv.CallVoidMethod (Handle, id_onIsChargingChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Z, __args);
		}
		#pragma warning restore 0649
	}
}
