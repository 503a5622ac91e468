/*
 * Lets managed code treat a Java object that implements RemoteControl$DataLoggingCallback as an
 * IRemoteControlDataLoggingCallback, and lets Java reach a managed implementation of the same
 * interface. Construction first checks the handle against the Java interface. It then holds the
 * object's runtime class in a global reference, which method lookups use until Dispose releases
 * it. Outbound OnDataLoggingRead calls resolve the Java method once per instance and pass both
 * arguments through JNI. Inbound calls arrive at the static n_ method, which wraps the raw handles
 * and forwards them to the managed target.
 */
using System;
using Android.Runtime;
using Com.Norlebex.Mobilesdk.Menaggio;
using Java.Lang;
using Java.Util;
using JniPeerMembers = Java.Interop.JniPeerMembers;
namespace Com.Norlebex.Mobilesdk.Menaggio {
	
	
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.DataLoggingCallback']"
	[global::Android.Runtime.Register ("com/norlebex/mobilesdk/chiavenna/RemoteControl$DataLoggingCallback", DoNotGenerateAcw=true)]
	internal class IRemoteControlDataLoggingCallbackInvoker : Java.Lang.Object, Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLoggingCallback {
		
		/// <summary>
		/// Binding metadata keyed by the JNI name, where $ marks the nested type; it supplies the
		/// interface's class reference and the managed peer type.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("com/norlebex/mobilesdk/chiavenna/RemoteControl$DataLoggingCallback", typeof (IRemoteControlDataLoggingCallbackInvoker));
		
		/// <summary>
		/// Class reference of the Java interface itself, used only to check incoming handles;
		/// unlike class_ref it is shared, not per instance.
		/// </summary>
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
		/// Global reference to the wrapped object's own class; it is zero again after Dispose.
		/// </summary>
		IntPtr class_ref;
		
		/// <summary>
		/// Hides the inherited GetObject so callers get the interface type; transfer decides
		/// whether the wrapper takes over the JNI reference.
		/// </summary>
		public static new IRemoteControlDataLoggingCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLoggingCallback> (handle, transfer);
		}
		
		/// <summary>
		/// Runs as the base constructor's argument, before ownership of the handle is taken, so a
		/// foreign object is rejected with an InvalidCastException naming both types instead of
		/// being wrapped.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.norlebex.mobilesdk.chiavenna.RemoteControl.DataLoggingCallback"));
			return handle;
		}
		
		/// <summary>
		/// Deletes the global class reference and zeroes it, so a second Dispose skips the delete;
		/// base cleanup runs last.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// A local reference from GetObjectClass is valid only in the current JNI frame, so it is
		/// promoted to a global one for later method lookups and the local slot is freed at once.
		/// </summary>
		public IRemoteControlDataLoggingCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
		
		/// <summary>
		/// Delegate cached across all instances, so the same marshaling wrapper is handed out on
		/// every request.
		/// </summary>
		static Delegate cb_onDataLoggingRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLogging_;
		#pragma warning disable 0169
		static Delegate GetOnDataLoggingRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLogging_Handler ()
		{
			if (cb_onDataLoggingRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLogging_ == null)
				cb_onDataLoggingRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLogging_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnDataLoggingRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLogging_);
			return cb_onDataLoggingRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLogging_;
		}
		
		/// <summary>
		/// Entry point when Java calls onDataLoggingRead on a managed implementation; the arguments
		/// are local references owned by the JNI caller, so each wrapper uses DoNotTransfer and
		/// none is released here.
		/// </summary>
		static void n_OnDataLoggingRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLogging_ (IntPtr jnienv, IntPtr native__this, IntPtr native_side, IntPtr native_dataLogging)
		{
			Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLoggingCallback __this = global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLoggingCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Com.Norlebex.Mobilesdk.Menaggio.HDSide side = global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.HDSide> (native_side, JniHandleOwnership.DoNotTransfer);
			Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLogging dataLogging = global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLogging> (native_dataLogging, JniHandleOwnership.DoNotTransfer);
			__this.OnDataLoggingRead (side, dataLogging);
		}
		#pragma warning restore 0169
		
		/// <summary>
		/// Method ID cached per instance and looked up on first call; zero means not yet resolved.
		/// </summary>
		IntPtr id_onDataLoggingRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLogging_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.DataLoggingCallback']/method[@name='onDataLoggingRead' and count(parameter)=2 and parameter[1][@type='com.norlebex.mobilesdk.chiavenna.HDSide'] and parameter[2][@type='com.norlebex.mobilesdk.chiavenna.RemoteControl.DataLogging']]"
		public unsafe void OnDataLoggingRead (Com.Norlebex.Mobilesdk.Menaggio.HDSide side, Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLogging dataLogging)
		{
			// The descriptor must match the Java signature exactly, two object parameters and V
			// for a void return, or GetMethodID fails.
			if (id_onDataLoggingRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLogging_ == IntPtr.Zero)
				id_onDataLoggingRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLogging_ = JNIEnv.GetMethodID (class_ref, "onDataLoggingRead", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;Lcom/norlebex/mobilesdk/chiavenna/RemoteControl$DataLogging;)V");
			// Arguments go in Java parameter order, side first and then dataLogging, each passed
			// as its Java handle.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (side);
			__args [1] = new JValue (dataLogging);
			JNIEnv.CallVoidMethod (Handle, id_onDataLoggingRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLogging_, __args);
		}
		#pragma warning restore 0649
	}
}
