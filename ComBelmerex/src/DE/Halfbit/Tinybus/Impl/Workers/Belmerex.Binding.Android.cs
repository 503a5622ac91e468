using System;
using Android.Runtime;
using Java.Interop;

namespace DE.Halfbit.Tinybus.Impl.Workers {
	[global::Android.Runtime.Register ("de/halfbit/tinybus/impl/workers/Dispatcher", DoNotGenerateAcw=true)]
	public class Dispatcher : global::Java.Lang.Object {
		internal static nint class_ref {
			get => _members.JniPeerType.PeerReference.Handle;
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get => _members;
		}

		protected override nint ThresholdClass {
			get => _members.JniPeerType.PeerReference.Handle;
		}

		protected override global::System.Type ThresholdType {
			get => _members.ManagedPeerType;
		}

		protected Dispatcher (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe Dispatcher ()
			: base (
				global::System.IntPtr.Zero,
				global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the instance is being wrapped around an existing Java
			// object, so no new Java object may be created.
			if (Handle != global::System.IntPtr.Zero)
				return;

			// Creation is split into start and finish steps: the handle must be bound with
			// SetHandle between them so that Java callbacks during construction can find this
			// managed peer.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			// TransferLocalRef hands the local reference to the wrapper, which replaces it with
			// its own reference; it must not be freed here as well.
			SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Created lazily on first registration and kept in a static field, which keeps the
		/// delegate alive for as long as Java may call it.
		/// </summary>
		static global::System.Delegate? cb_destroy;
#pragma warning disable 0169
		static global::System.Delegate GetDestroyHandler ()
		{
			if (cb_destroy is null)
				cb_destroy = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((global::System.Action<nint, nint>) n_Destroy);
			return cb_destroy;
		}

		static void n_Destroy (nint jnienv, nint native__this)
		{
			// DoNotTransfer because Java still owns the reference passed into the callback; taking
			// it over would free a reference the caller still holds.
			var __this = global::Java.Lang.Object.GetObject<Dispatcher> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.Destroy ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("destroy", "()V", "GetDestroyHandler")]
		public virtual unsafe void Destroy ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("destroy.()V", this, null);
		}

		static global::System.Delegate? cb_dispatchEventToBackground_Lde_halfbit_tinybus_impl_Task_;
#pragma warning disable 0169
		static global::System.Delegate GetDispatchEventToBackground_Lde_halfbit_tinybus_impl_Task_Handler ()
		{
			if (cb_dispatchEventToBackground_Lde_halfbit_tinybus_impl_Task_ is null)
				cb_dispatchEventToBackground_Lde_halfbit_tinybus_impl_Task_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((global::System.Action<nint, nint, nint>) n_DispatchEventToBackground_Lde_halfbit_tinybus_impl_Task_);
			return cb_dispatchEventToBackground_Lde_halfbit_tinybus_impl_Task_;
		}

		static void n_DispatchEventToBackground_Lde_halfbit_tinybus_impl_Task_ (nint jnienv, nint native__this, nint native_task)
		{
			var __this = global::Java.Lang.Object.GetObject<Dispatcher> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			var task = global::Java.Lang.Object.GetObject<DE.Halfbit.Tinybus.Impl.Task> (native_task, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.DispatchEventToBackground (task);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("dispatchEventToBackground", "(Lde/halfbit/tinybus/impl/Task;)V", "GetDispatchEventToBackground_Lde_halfbit_tinybus_impl_Task_Handler")]
		public virtual unsafe void DispatchEventToBackground (global::DE.Halfbit.Tinybus.Impl.Task task)
		{
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			// A null task is passed to Java as a null reference rather than throwing here; how
			// Java treats it is up to the dispatcher.
			__args [0] = new global::Java.Interop.JniArgumentValue ((task is null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) task).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("dispatchEventToBackground.(Lde/halfbit/tinybus/impl/Task;)V", this, __args);
		}

		[global::Android.Runtime.Register ("de/halfbit/tinybus/impl/workers/Dispatcher$DispatcherHandler", DoNotGenerateAcw=true)]
		public class DispatcherHandler : global::Android.OS.Handler {
			internal new static nint class_ref {
				get => _members.JniPeerType.PeerReference.Handle;
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get => _members;
			}

			protected override nint ThresholdClass {
				get => _members.JniPeerType.PeerReference.Handle;
			}

			protected override global::System.Type ThresholdType {
				get => _members.ManagedPeerType;
			}

			protected DispatcherHandler (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

			[global::Android.Runtime.Register (".ctor", "(Landroid/os/Looper;Lde/halfbit/tinybus/impl/workers/Dispatcher;)V", "")]
			public unsafe DispatcherHandler (global::Android.OS.Looper looper, global::DE.Halfbit.Tinybus.Impl.Workers.Dispatcher dispatcher)
				: base (
					global::System.IntPtr.Zero,
					global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != global::System.IntPtr.Zero)
					return;

				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				__args [0] = new global::Java.Interop.JniArgumentValue ((looper is null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) looper).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue ((dispatcher is null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) dispatcher).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/os/Looper;Lde/halfbit/tinybus/impl/workers/Dispatcher;)V", this.GetType (), __args);
				SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/os/Looper;Lde/halfbit/tinybus/impl/workers/Dispatcher;)V", this, __args);
			}

			/// <summary>
			/// Declared new so each nested class resolves members against its own Java class rather
			/// than the outer Dispatcher's.
			/// </summary>
			internal static new readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("de/halfbit/tinybus/impl/workers/Dispatcher$DispatcherHandler", typeof (DispatcherHandler));
		}

		[global::Android.Runtime.Register ("de/halfbit/tinybus/impl/workers/Dispatcher$SerialTaskQueue", DoNotGenerateAcw=true)]
		public class SerialTaskQueue : global::DE.Halfbit.Tinybus.Impl.Workers.TaskQueue {
			internal new static nint class_ref {
				get => _members.JniPeerType.PeerReference.Handle;
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get => _members;
			}

			protected override nint ThresholdClass {
				get => _members.JniPeerType.PeerReference.Handle;
			}

			protected override global::System.Type ThresholdType {
				get => _members.ManagedPeerType;
			}

			protected SerialTaskQueue (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

			[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;)V", "")]
			public unsafe SerialTaskQueue (string? queueName)
				: base (
					global::System.IntPtr.Zero,
					global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != global::System.IntPtr.Zero)
					return;

				// The Java string is a local reference that must be freed whatever happens, hence
				// the finally block; a null queueName produces a null Java reference.
				var native_queueName = global::Android.Runtime.JNIEnv.NewString (queueName);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (native_queueName);
					var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", this.GetType (), __args);
					SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_queueName);
				}
			}

			static global::System.Delegate? cb_isProcessing;
#pragma warning disable 0169
			static global::System.Delegate GetIsProcessingHandler ()
			{
				if (cb_isProcessing is null)
					cb_isProcessing = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((global::System.Func<nint, nint, bool>) n_IsProcessing);
				return cb_isProcessing;
			}

			static bool n_IsProcessing (nint jnienv, nint native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<SerialTaskQueue> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
				return __this.Processing;
			}
#pragma warning restore 0169

			static global::System.Delegate? cb_setProcessing_Z;
#pragma warning disable 0169
			static global::System.Delegate GetSetProcessing_ZHandler ()
			{
				if (cb_setProcessing_Z is null)
					cb_setProcessing_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((global::System.Action<nint, nint, bool>) n_SetProcessing_Z);
				return cb_setProcessing_Z;
			}

			static void n_SetProcessing_Z (nint jnienv, nint native__this, bool processing)
			{
				var __this = global::Java.Lang.Object.GetObject<SerialTaskQueue> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
				__this.Processing = processing;
			}
#pragma warning restore 0169

			public virtual unsafe bool Processing {
				// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus.impl.workers']/class[@name='Dispatcher.SerialTaskQueue']/method[@name='isProcessing' and count(parameter)=0]"
				[global::Android.Runtime.Register ("isProcessing", "()Z", "GetIsProcessingHandler")]
				get {
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("isProcessing.()Z", this, null);
					return __rm;
				}

				// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus.impl.workers']/class[@name='Dispatcher.SerialTaskQueue']/method[@name='setProcessing' and count(parameter)=1 and parameter[1][@type='boolean']]"
				[global::Android.Runtime.Register ("setProcessing", "(Z)V", "GetSetProcessing_ZHandler")]
				set {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setProcessing.(Z)V", this, __args);
				}
			}

			static global::System.Delegate? cb_getQueueName;
#pragma warning disable 0169
			static global::System.Delegate GetGetQueueNameHandler ()
			{
				if (cb_getQueueName is null)
					cb_getQueueName = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((global::System.Func<nint, nint, nint>) n_GetQueueName);
				return cb_getQueueName;
			}

			static nint n_GetQueueName (nint jnienv, nint native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<SerialTaskQueue> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
				// Returns a new local reference to Java, which takes ownership of it on return
				// from the callback.
				return global::Android.Runtime.JNIEnv.NewString (__this.QueueName);
			}
#pragma warning restore 0169

			public virtual unsafe string? QueueName {
				// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus.impl.workers']/class[@name='Dispatcher.SerialTaskQueue']/method[@name='getQueueName' and count(parameter)=0]"
				[global::Android.Runtime.Register ("getQueueName", "()Ljava/lang/String;", "GetGetQueueNameHandler")]
				get {
					// The string's local reference is transferred to GetString so it is released
					// after conversion; a null Java result yields null.
					return global::Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getQueueName.()Ljava/lang/String;", this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				}
			}

			static global::System.Delegate? cb_getSize;
#pragma warning disable 0169
			static global::System.Delegate GetGetSizeHandler ()
			{
				if (cb_getSize is null)
					cb_getSize = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((global::System.Func<nint, nint, int>) n_GetSize);
				return cb_getSize;
			}

			static int n_GetSize (nint jnienv, nint native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<SerialTaskQueue> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
				return __this.Size;
			}
#pragma warning restore 0169

			public virtual unsafe int Size {
				// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus.impl.workers']/class[@name='Dispatcher.SerialTaskQueue']/method[@name='getSize' and count(parameter)=0]"
				[global::Android.Runtime.Register ("getSize", "()I", "GetGetSizeHandler")]
				get {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("getSize.()I", this, null);
					return __rm;
				}
			}

			internal static new readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("de/halfbit/tinybus/impl/workers/Dispatcher$SerialTaskQueue", typeof (SerialTaskQueue));
		}

		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("de/halfbit/tinybus/impl/workers/Dispatcher", typeof (Dispatcher));
	}
}

namespace Com.Belmerex.Sdk {
	[global::Android.Runtime.Register ("com/belmerex/sdk/SDK", DoNotGenerateAcw=true)]
	public class SDK : global::Java.Lang.Object {

		/// <summary>
		/// The Java field name is kept in the registration so the constant can be matched to the
		/// SDK's own field.
		/// </summary>
		[global::Android.Runtime.Register ("SERVICE_UUID")]
		public const string ServiceUuid = "14293049-77d7-4244-ae6a-d3873e4a3184";
		internal static nint class_ref {
			get => _members.JniPeerType.PeerReference.Handle;
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get => _members;
		}

		protected override nint ThresholdClass {
			get => _members.JniPeerType.PeerReference.Handle;
		}

		protected override global::System.Type ThresholdType {
			get => _members.ManagedPeerType;
		}

		protected SDK (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe SDK ()
			: base (
				global::System.IntPtr.Zero,
				global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != global::System.IntPtr.Zero)
				return;

			var __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		public static unsafe global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController HearingAidController {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk']/class[@name='SDK']/method[@name='getHearingAidController' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getHearingAidController", "()Lcom/belmerex/blegenericmodule/ble/IHearingAidController;", "GetGetHearingAidControllerHandler")]
			get {
				// Static call with no instance; the returned local reference is handed to the
				// wrapper, so the same Java object may come back as an existing managed peer.
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (_members.StaticMethods.InvokeObjectMethod ("getHearingAidController.()Lcom/belmerex/blegenericmodule/ble/IHearingAidController;", null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/belmerex/sdk/SDK", typeof (SDK));
	}
}

namespace Com.Belmerex.Sdk.Listeners {
	[global::Android.Runtime.Register ("com/belmerex/sdk/listeners/IScanningListener", DoNotGenerateAcw=true)]
	internal class IScanningListenerInvoker : global::Java.Lang.Object, global::Com.Belmerex.Sdk.Listeners.IScanningListener {
		nint class_ref;

		static nint java_class_ref => _members.JniPeerType.PeerReference.Handle;

		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		/// <summary>
		/// Uses the runtime class of the wrapped instance rather than the interface class, so
		/// member lookups resolve against the concrete Java type.
		/// </summary>
		protected override nint ThresholdClass => class_ref;

		protected override global::System.Type ThresholdType => _members.ManagedPeerType;

		public static new global::Com.Belmerex.Sdk.Listeners.IScanningListener? GetObject (nint handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IScanningListener> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor takes ownership, so a handle that is not an
		/// IScanningListener throws InvalidCastException instead of producing a wrapper whose calls
		/// would fail later.
		/// </summary>
		static nint Validate (nint handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle),
						"com.belmerex.sdk.listeners.IScanningListener"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference taken in the constructor before base disposal
		/// releases the instance handle; zeroing it keeps a second Dispose from deleting it twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IScanningListenerInvoker (nint handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that dies when the current JNI frame
			// returns, so it is promoted to a global reference for the invoker's lifetime and the
			// local one is freed at once.
			nint __class_ref = global::Android.Runtime.JNIEnv.GetObjectClass (Handle);
			class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (__class_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (__class_ref);
		}

		static Delegate? cb_hearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_;
#pragma warning disable 0169
		static Delegate GetHearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_Handler ()
		{
			if (cb_hearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_ is null)
				cb_hearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_ = JNINativeWrapper.CreateDelegate ((Action<nint, nint, nint>) n_HearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_);
			return cb_hearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_;
		}

		static void n_HearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_ (nint jnienv, nint native__this, nint native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Listeners.IScanningListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidPair> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.HearingAidPairDiscovered (p0);
		}
#pragma warning restore 0169

		IntPtr id_hearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_;
		public unsafe void HearingAidPairDiscovered (global::Com.Belmerex.Sdk.Modules.HearingAidPair p0)
		{
			// Method IDs are resolved lazily once per invoker and cached; a zero value means not
			// yet looked up, so the first call pays for the lookup.
			if (id_hearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_ == IntPtr.Zero)
				id_hearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_ = JNIEnv.GetMethodID (class_ref, "hearingAidPairDiscovered", "(Lcom/belmerex/sdk/modules/HearingAidPair;)V");
			// One stack-allocated argument slot matches the single object parameter in the JNI
			// signature; the count must change if the signature does.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_hearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_, __args);
		}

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
		/// Plain JniPeerMembers keyed to the interface name; instance calls go through the cached
		/// class_ref instead.
		/// </summary>
		internal static readonly JniPeerMembers _members = new JniPeerMembers ("com/belmerex/sdk/listeners/IScanningListener", typeof (IScanningListenerInvoker));
	}

	/// <summary>
	/// Carries the Java object unchanged; P0 mirrors the parameter name of the Java callback.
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

	[global::Android.Runtime.Register ("mono/com/belmerex/sdk/listeners/IScanningListenerImplementor")]
	internal sealed class IScanningListenerImplementor : global::Java.Lang.Object, IScanningListener {

		/// <summary>
		/// Passed as the sender of every raised event so subscribers see the owning object rather
		/// than this implementor.
		/// </summary>
		object sender;

		/// <summary>
		/// The Java peer is created before the managed fields are set, so the listener must not be
		/// invoked by Java until the constructor returns and sender is assigned.
		/// </summary>
		public IScanningListenerImplementor (object sender) : base (
			global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/belmerex/sdk/listeners/IScanningListenerImplementor", "()V"),
			JniHandleOwnership.TransferLocalRef)
		{
			// Finishes the Java constructor only after the handle is bound by the base call,
			// completing the two-step creation.
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		public global::System.EventHandler<HearingAidPairDiscoveredEventArgs>? HearingAidPairDiscoveredHandler;
		public void HearingAidPairDiscovered (global::Com.Belmerex.Sdk.Modules.HearingAidPair p0)
		{
			// Copying the delegate to a local first means a handler removed on another thread
			// between the check and the call cannot cause a null invocation.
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
		/// True when no handler of the three is attached, so a caller can tell the implementor no
		/// longer forwards anything and may be detached.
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
