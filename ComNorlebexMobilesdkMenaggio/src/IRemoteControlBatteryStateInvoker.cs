/*
 * Managed proxy for a Java battery-state object, exposing its getters as read-only properties.
 * Each property looks up its JNI method id on the first read, against the wrapped object's class,
 * and caches it in a per-instance field. It then calls the Java getter and returns the value
 * unchanged. The constructor validates the handle against the Java interface and holds a global
 * reference to the object's class until Dispose releases it. Each property also has a static
 * native-side handler with a lazily created delegate, for calls from Java into a managed
 * implementation.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Norlebex.Mobilesdk.Menaggio
{
	/// <summary>
	/// Binds to the Java nested interface RemoteControl$BatteryState; no Java wrapper is generated
	/// for this managed class.
	/// </summary>
	[Register("com/norlebex/mobilesdk/chiavenna/RemoteControl$BatteryState", DoNotGenerateAcw = true)]
	internal class IRemoteControlBatteryStateInvoker : global::Java.Lang.Object, IRemoteControlBatteryState
	{
		/// <summary>
		/// Peer member table for the Java interface; java_class_ref reads the interface class from
		/// it for the type check in Validate.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers("com/norlebex/mobilesdk/chiavenna/RemoteControl$BatteryState", typeof(IRemoteControlBatteryStateInvoker));

		static IntPtr java_class_ref
		{
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers
		{
			get { return _members; }
		}

		protected override IntPtr ThresholdClass
		{
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType
		{
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static IRemoteControlBatteryState GetObject(IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IRemoteControlBatteryState>(handle, transfer);
		}

		/// <summary>
		/// Called from the constructor's base-call argument, so a handle that is not a BatteryState
		/// throws before the wrapper takes ownership of it.
		/// </summary>
		static IntPtr Validate(IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
				throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance(handle), "com.norlebex.mobilesdk.chiavenna.RemoteControl.BatteryState"));
			return handle;
		}

		/// <summary>
		/// Frees the global class reference only if it is still set, then zeroes it so a second
		/// Dispose is harmless.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef(class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose(disposing);
		}

		public IRemoteControlBatteryStateInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
		{
			// The class of the concrete Java object is kept as a global reference because every
			// property below resolves its method id against it.
			IntPtr local_ref = JNIEnv.GetObjectClass(Handle);
			class_ref = JNIEnv.NewGlobalRef(local_ref);
			JNIEnv.DeleteLocalRef(local_ref);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.BatteryState']/method[@name='isCharging' and count(parameter)=0]"
		[Register("isCharging", "()Z", "GetIsChargingHandler")]
		public unsafe bool IsCharging
		{
			get
			{
				// The JNI signature ()Z means no arguments and a boolean result; the id is
				// resolved only while the cached field is still IntPtr.Zero.
				if (id_isCharging == IntPtr.Zero)
					id_isCharging = JNIEnv.GetMethodID(class_ref, "isCharging", "()Z");
				// Every read is a JNI call, so the result reflects the Java object at the moment
				// of reading; only the method id is cached, not the value.
				return JNIEnv.CallBooleanMethod(Handle, id_isCharging);
			}
		}


		static Delegate cb_isCharging;
#pragma warning disable 0169
		static Delegate GetIsChargingHandler()
		{
			// Created once per process and reused for every Java-to-managed call of isCharging.
			if (cb_isCharging == null)
				cb_isCharging = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>)n_IsCharging);
			return cb_isCharging;
		}

		static bool n_IsCharging(IntPtr jnienv, IntPtr native__this)
		{
			// Wraps the Java this-pointer without taking ownership and reads the managed property.
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryState __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryState>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsCharging;
		}
#pragma warning restore 0169

		IntPtr id_isCharging;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.BatteryState']/method[@name='getStateOfChargePercent' and count(parameter)=0]"
		[Register("getStateOfChargePercent", "()I", "GetGetStateOfChargePercentHandler")]
		public unsafe int StateOfChargePercent
		{
			get
			{
				if (id_getStateOfChargePercent == IntPtr.Zero)
					id_getStateOfChargePercent = JNIEnv.GetMethodID(class_ref, "getStateOfChargePercent", "()I");
				// The Java int is returned as is; no scaling or range check is applied here.
				return JNIEnv.CallIntMethod(Handle, id_getStateOfChargePercent);
			}
		}


		static Delegate cb_getStateOfChargePercent;
#pragma warning disable 0169
		static Delegate GetGetStateOfChargePercentHandler()
		{
			if (cb_getStateOfChargePercent == null)
				cb_getStateOfChargePercent = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>)n_GetStateOfChargePercent);
			return cb_getStateOfChargePercent;
		}

		static int n_GetStateOfChargePercent(IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryState __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryState>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.StateOfChargePercent;
		}
#pragma warning restore 0169

		IntPtr id_getStateOfChargePercent;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.BatteryState']/method[@name='getStateOfHealthActualCapacity10ua' and count(parameter)=0]"
		[Register("getStateOfHealthActualCapacity10ua", "()I", "GetGetStateOfHealthActualCapacity10uaHandler")]
		public unsafe int StateOfHealthActualCapacity10ua
		{
			get
			{
				if (id_getStateOfHealthActualCapacity10ua == IntPtr.Zero)
					id_getStateOfHealthActualCapacity10ua = JNIEnv.GetMethodID(class_ref, "getStateOfHealthActualCapacity10ua", "()I");
				// Like the other getters, the raw int from Java is passed through unchanged.
				return JNIEnv.CallIntMethod(Handle, id_getStateOfHealthActualCapacity10ua);
			}
		}


		static Delegate cb_getStateOfHealthActualCapacity10ua;
#pragma warning disable 0169
		static Delegate GetGetStateOfHealthActualCapacity10uaHandler()
		{
			// Lazily created marshaling delegate, looked up through the handler name in this
			// property's Register attribute.
			if (cb_getStateOfHealthActualCapacity10ua == null)
				cb_getStateOfHealthActualCapacity10ua = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>)n_GetStateOfHealthActualCapacity10ua);
			return cb_getStateOfHealthActualCapacity10ua;
		}

		static int n_GetStateOfHealthActualCapacity10ua(IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryState __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryState>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.StateOfHealthActualCapacity10ua;
		}
#pragma warning restore 0169

		IntPtr id_getStateOfHealthActualCapacity10ua;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.BatteryState']/method[@name='getStateOfHealthFullChargeCyclesTenths' and count(parameter)=0]"
		[Register("getStateOfHealthFullChargeCyclesTenths", "()I", "GetGetStateOfHealthFullChargeCyclesTenthsHandler")]
		public unsafe int StateOfHealthFullChargeCyclesTenths
		{
			get
			{
				if (id_getStateOfHealthFullChargeCyclesTenths == IntPtr.Zero)
					id_getStateOfHealthFullChargeCyclesTenths = JNIEnv.GetMethodID(class_ref, "getStateOfHealthFullChargeCyclesTenths", "()I");
				// The raw int from Java is returned without conversion.
				return JNIEnv.CallIntMethod(Handle, id_getStateOfHealthFullChargeCyclesTenths);
			}
		}


		static Delegate cb_getStateOfHealthFullChargeCyclesTenths;
#pragma warning disable 0169
		static Delegate GetGetStateOfHealthFullChargeCyclesTenthsHandler()
		{
			if (cb_getStateOfHealthFullChargeCyclesTenths == null)
				cb_getStateOfHealthFullChargeCyclesTenths = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>)n_GetStateOfHealthFullChargeCyclesTenths);
			return cb_getStateOfHealthFullChargeCyclesTenths;
		}

		static int n_GetStateOfHealthFullChargeCyclesTenths(IntPtr jnienv, IntPtr native__this)
		{
			// Reads the property of the managed implementation that Java called into; the handle
			// is not owned by the wrapper.
			global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryState __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryState>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.StateOfHealthFullChargeCyclesTenths;
		}
#pragma warning restore 0169

		/// <summary>
		/// Stays IntPtr.Zero until the first read of the property.
		/// </summary>
		IntPtr id_getStateOfHealthFullChargeCyclesTenths;
	}
}
