/*
 * Managed proxy for a Java object that implements the battery-state callback interface, so .NET
 * code can call onBatteryStateRead on it through JNI. The constructor checks that the handle is an
 * instance of the Java interface and keeps a global reference to the object's concrete class. That
 * reference is used to look up the method id on the first call and is released on Dispose. The
 * static n_ handler and its cached delegate serve the opposite direction: they turn raw JNI
 * arguments into managed objects and call the managed implementation.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Norlebex.Mobilesdk.Menaggio
{
	/// <summary>
	/// DoNotGenerateAcw means no Java callable wrapper is generated for this class; it only wraps
	/// Java instances that already exist.
	/// </summary>
	[Register("com/norlebex/mobilesdk/chiavenna/RemoteControl$BatteryStateCallback", DoNotGenerateAcw = true)]
	internal class IRemoteControlBatteryStateCallbackInvoker : global::Java.Lang.Object, IRemoteControlBatteryStateCallback
	{
		/// <summary>
		/// Peer member table keyed by the Java interface name; java_class_ref resolves through it
		/// for the instance check in Validate.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers("com/norlebex/mobilesdk/chiavenna/RemoteControl$BatteryStateCallback", typeof(IRemoteControlBatteryStateCallbackInvoker));

		static IntPtr java_class_ref
		{
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers
		{
			get { return _members; }
		}

		/// <summary>
		/// Returns the wrapped object's concrete class rather than the interface, the same
		/// reference that method ids are looked up against.
		/// </summary>
		protected override IntPtr ThresholdClass
		{
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType
		{
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static IRemoteControlBatteryStateCallback GetObject(IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IRemoteControlBatteryStateCallback>(handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor takes the handle, so a handle of the wrong type fails
		/// with InvalidCastException before any wrapper state exists.
		/// </summary>
		static IntPtr Validate(IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
				throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance(handle), "com.norlebex.mobilesdk.chiavenna.RemoteControl.BatteryStateCallback"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference at most once and zeroes it, so a repeated Dispose
		/// does not delete it again.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef(class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose(disposing);
		}

		public IRemoteControlBatteryStateCallbackInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
		{
			// The local class reference is promoted to a global one so it stays valid beyond the
			// current JNI frame. The local one is freed right away.
			IntPtr local_ref = JNIEnv.GetObjectClass(Handle);
			class_ref = JNIEnv.NewGlobalRef(local_ref);
			JNIEnv.DeleteLocalRef(local_ref);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.BatteryStateCallback']/method[@name='onBatteryStateRead' and count(parameter)=2 and parameter[1][@type='com.norlebex.mobilesdk.chiavenna.HDSide'] and parameter[2][@type='com.norlebex.mobilesdk.chiavenna.RemoteControl.BatteryState']]"
		[Register("onBatteryStateRead", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;Lcom/norlebex/mobilesdk/chiavenna/RemoteControl$BatteryState;)V", "GetOnBatteryStateRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryState_Handler")]
		public unsafe void OnBatteryStateRead(global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side, global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryState batteryState)
		{
			// The method id is looked up on the first call only and then cached in the instance
			// field for later calls.
			if (id_onBatteryStateRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryState_ == IntPtr.Zero)
				id_onBatteryStateRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryState_ = JNIEnv.GetMethodID(class_ref, "onBatteryStateRead", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;Lcom/norlebex/mobilesdk/chiavenna/RemoteControl$BatteryState;)V");
			JValue* __args = stackalloc JValue[2];
			// A null managed argument is passed to Java as a null reference.
			__args[0] = new JValue(side == null ? IntPtr.Zero : ((global::Java.Lang.Object)side).Handle);
			__args[1] = new JValue(batteryState == null ? IntPtr.Zero : ((global::Java.Lang.Object)batteryState).Handle);
			JNIEnv.CallVoidMethod(Handle, id_onBatteryStateRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryState_, __args);
		}

#pragma warning disable 0169
		static Delegate cb_onBatteryStateRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryState_;
		static Delegate GetOnBatteryStateRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryState_Handler()
		{
			// The marshaling delegate is created once and reused. The runtime finds this getter
			// through the handler name given in the Register attribute.
			if (cb_onBatteryStateRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryState_ == null)
				cb_onBatteryStateRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryState_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr, IntPtr>)n_OnBatteryStateRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryState_);
			return cb_onBatteryStateRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryState_;
		}

		static void n_OnBatteryStateRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryState_(IntPtr jnienv, IntPtr native__this, IntPtr native_side, IntPtr native_batteryState)
		{
			// All three handles are wrapped with DoNotTransfer, so the managed wrappers do not
			// take over the Java caller's references.
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryStateCallback __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryStateCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide>(native_side, JniHandleOwnership.DoNotTransfer);
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryState batteryState = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryState>(native_batteryState, JniHandleOwnership.DoNotTransfer);
			__this.OnBatteryStateRead(side, batteryState);
		}
#pragma warning restore 0169

		IntPtr id_onBatteryStateRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryState_;
	}
}
