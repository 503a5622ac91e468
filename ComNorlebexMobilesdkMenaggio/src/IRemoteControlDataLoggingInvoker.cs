/*
 * Wraps a Java RemoteControl$DataLogging object so managed code can read it as
 * IRemoteControlDataLogging, and gives Java static entry points for reading a managed
 * implementation. Each getter or method resolves its Java method ID against the object's runtime
 * class on first use, caches it on the instance and calls through JNI. Those lookups need
 * class_ref, which the constructor sets and Dispose clears. The static n_ methods run the other
 * way: they find the managed object behind a JNI handle, read the member and convert the result
 * into a JNI value.
 */
using System;
using Android.Runtime;
using Com.Norlebex.Mobilesdk.Menaggio;
using Java.Lang;
using Java.Util;
using JniPeerMembers = Java.Interop.JniPeerMembers;
namespace Com.Norlebex.Mobilesdk.Menaggio {
	
	
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.DataLogging']"
	[global::Android.Runtime.Register ("com/norlebex/mobilesdk/chiavenna/RemoteControl$DataLogging", DoNotGenerateAcw=true)]
	internal class IRemoteControlDataLoggingInvoker : Java.Lang.Object, Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLogging {
		
		/// <summary>
		/// Keyed by the JNI name of the nested interface; it gives Validate the interface class and
		/// gives ThresholdType the managed peer type.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("com/norlebex/mobilesdk/chiavenna/RemoteControl$DataLogging", typeof (IRemoteControlDataLoggingInvoker));
		
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
		
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}
		
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
		
		/// <summary>
		/// Global reference to the concrete Java class of this instance, set in the constructor and
		/// cleared in Dispose; every GetMethodID here resolves against it.
		/// </summary>
		IntPtr class_ref;
		
		/// <summary>
		/// Returns the wrapper typed as IRemoteControlDataLogging; transfer tells the runtime
		/// whether to adopt or leave the caller's reference.
		/// </summary>
		public static new IRemoteControlDataLogging GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLogging> (handle, transfer);
		}
		
		/// <summary>
		/// Checks the handle against the interface class before the base constructor adopts it; a
		/// mismatch throws InvalidCastException with the object's actual Java class name.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.norlebex.mobilesdk.chiavenna.RemoteControl.DataLogging"));
			return handle;
		}
		
		/// <summary>
		/// Global references outlive JNI frames and are freed only explicitly, hence the delete
		/// here; zeroing keeps a repeated Dispose from deleting twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// The class is read from Handle, which is set only after the base constructor ran; the
		/// local reference is released right after promotion so it does not occupy the local
		/// reference table.
		/// </summary>
		public IRemoteControlDataLoggingInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
		
		/// <summary>
		/// Shared by all instances and created at most once, on first request.
		/// </summary>
		static Delegate cb_isEnabled;
		#pragma warning disable 0169
		static Delegate GetIsEnabledHandler ()
		{
			if (cb_isEnabled == null)
				cb_isEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsEnabled);
			return cb_isEnabled;
		}
		
		/// <summary>
		/// Called from Java on a managed implementation; the caller owns the this handle, so
		/// DoNotTransfer leaves it alive, and the bool result goes back as a Java boolean.
		/// </summary>
		static bool n_IsEnabled (IntPtr jnienv, IntPtr native__this)
		{
			Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLogging __this = global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLogging> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsEnabled;
		}
		#pragma warning restore 0169
		
		/// <summary>
		/// Zero until IsEnabled is first read on this instance; each instance resolves its own ID.
		/// </summary>
		IntPtr id_isEnabled;
		public bool IsEnabled {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.DataLogging']/method[@name='isEnabled' and count(parameter)=0]"
			get {
				// ()Z means no parameters and a Java boolean result, read with CallBooleanMethod.
				if (id_isEnabled == IntPtr.Zero)
					id_isEnabled = JNIEnv.GetMethodID (class_ref, "isEnabled", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_isEnabled);
			}
		}
		
		static Delegate cb_getLastLoggingResetTime;
		#pragma warning disable 0169
		static Delegate GetGetLastLoggingResetTimeHandler ()
		{
			if (cb_getLastLoggingResetTime == null)
				cb_getLastLoggingResetTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLastLoggingResetTime);
			return cb_getLastLoggingResetTime;
		}
		
		/// <summary>
		/// Java expects to receive a fresh local reference it then owns, so the managed Date is
		/// converted with ToLocalJniHandle.
		/// </summary>
		static IntPtr n_GetLastLoggingResetTime (IntPtr jnienv, IntPtr native__this)
		{
			Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLogging __this = global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLogging> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.LastLoggingResetTime);
		}
		#pragma warning restore 0169
		
		IntPtr id_getLastLoggingResetTime;
		public Java.Util.Date LastLoggingResetTime {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.DataLogging']/method[@name='getLastLoggingResetTime' and count(parameter)=0]"
			get {
				if (id_getLastLoggingResetTime == IntPtr.Zero)
					id_getLastLoggingResetTime = JNIEnv.GetMethodID (class_ref, "getLastLoggingResetTime", "()Ljava/util/Date;");
				// CallObjectMethod returns a local reference, and TransferLocalRef lets the Date
				// wrapper take it over and free it, so no separate DeleteLocalRef is needed.
				return global::Java.Lang.Object.GetObject<Java.Util.Date> (JNIEnv.CallObjectMethod (Handle, id_getLastLoggingResetTime), JniHandleOwnership.TransferLocalRef);
			}
		}
		
		static Delegate cb_getSecondsOfOperationSinceLastLoggingReset;
		#pragma warning disable 0169
		static Delegate GetGetSecondsOfOperationSinceLastLoggingResetHandler ()
		{
			if (cb_getSecondsOfOperationSinceLastLoggingReset == null)
				cb_getSecondsOfOperationSinceLastLoggingReset = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetSecondsOfOperationSinceLastLoggingReset);
			return cb_getSecondsOfOperationSinceLastLoggingReset;
		}
		
		/// <summary>
		/// Reads the managed property and returns the int to Java unchanged.
		/// </summary>
		static int n_GetSecondsOfOperationSinceLastLoggingReset (IntPtr jnienv, IntPtr native__this)
		{
			Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLogging __this = global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLogging> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.SecondsOfOperationSinceLastLoggingReset;
		}
		#pragma warning restore 0169
		
		IntPtr id_getSecondsOfOperationSinceLastLoggingReset;
		public int SecondsOfOperationSinceLastLoggingReset {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.DataLogging']/method[@name='getSecondsOfOperationSinceLastLoggingReset' and count(parameter)=0]"
			get {
				if (id_getSecondsOfOperationSinceLastLoggingReset == IntPtr.Zero)
					id_getSecondsOfOperationSinceLastLoggingReset = JNIEnv.GetMethodID (class_ref, "getSecondsOfOperationSinceLastLoggingReset", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getSecondsOfOperationSinceLastLoggingReset);
			}
		}
		
		static Delegate cb_getPermilleInProgramSinceLastLoggingReset_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_;
		#pragma warning disable 0169
		static Delegate GetGetPermilleInProgramSinceLastLoggingReset_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_Handler ()
		{
			if (cb_getPermilleInProgramSinceLastLoggingReset_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_ == null)
				cb_getPermilleInProgramSinceLastLoggingReset_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_GetPermilleInProgramSinceLastLoggingReset_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_);
			return cb_getPermilleInProgramSinceLastLoggingReset_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_;
		}
		
		/// <summary>
		/// Wraps the program argument without taking ownership, asks the managed object for its
		/// count and returns that int to Java unchanged.
		/// </summary>
		static int n_GetPermilleInProgramSinceLastLoggingReset_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_ (IntPtr jnienv, IntPtr native__this, IntPtr native_program)
		{
			Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLogging __this = global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLogging> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram program = global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram> (native_program, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.GetPermilleInProgramSinceLastLoggingReset (program);
			return __ret;
		}
		#pragma warning restore 0169
		
		IntPtr id_getPermilleInProgramSinceLastLoggingReset_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.DataLogging']/method[@name='getPermilleInProgramSinceLastLoggingReset' and count(parameter)=1 and parameter[1][@type='com.norlebex.mobilesdk.chiavenna.RemoteControl.Program']]"
		public unsafe int GetPermilleInProgramSinceLastLoggingReset (Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgram program)
		{
			if (id_getPermilleInProgramSinceLastLoggingReset_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_ == IntPtr.Zero)
				id_getPermilleInProgramSinceLastLoggingReset_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_ = JNIEnv.GetMethodID (class_ref, "getPermilleInProgramSinceLastLoggingReset", "(Lcom/norlebex/mobilesdk/chiavenna/RemoteControl$Program;)I");
			// A single stack buffer slot carries the program handle, and it lasts only for this
			// call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (program);
			var __rm = JNIEnv.CallIntMethod (Handle, id_getPermilleInProgramSinceLastLoggingReset_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_, __args);
			return __rm;
		}
		
		#pragma warning restore 0649
	}
}
