/*
 * Binds managed types to a Java dispatcher class and two Java classes nested in it, a Handler
 * subclass and a serial task queue. C# code can create these objects and call their methods
 * through JNI, and Java can call back into managed overrides. Each type keeps a static
 * JniPeerMembers table, and instance calls go through it by method name and JNI signature. For
 * each overridable Java method, a static delegate is built on first request and routes Java calls
 * to a static n_ method. That method finds the managed wrapper for the Java object and invokes the
 * virtual member.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DE.Halfbit.Tinybus.Impl.Workers {
	/// <summary>
	/// DoNotGenerateAcw stops the build from emitting a Java wrapper for this type, so the Java
	/// class at this JNI path must already exist, and the path has to match it exactly or class
	/// lookup fails.
	/// </summary>
	[global::Android.Runtime.Register ("de/halfbit/tinybus/impl/workers/Dispatcher", DoNotGenerateAcw=true)]
	public class Dispatcher : global::Java.Lang.Object {
		internal static nint class_ref {
			// Returns the JNI class handle held by the shared _members table rather than a
			// reference owned by this property, so callers must not delete it.
			get => _members.JniPeerType.PeerReference.Handle;
		}

		/// <summary>
		/// Every InstanceMethods call below goes through this table, which caches method IDs keyed
		/// by the name-and-signature strings.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get => _members;
		}

		/// <summary>
		/// Together with ThresholdType, this tells the runtime which Java class these bindings
		/// belong to. When the instance's managed type differs from ThresholdType, as for a managed
		/// subclass, calls go non-virtually to this class, so an override that calls base does not
		/// re-enter itself.
		/// </summary>
		protected override nint ThresholdClass {
			get => _members.JniPeerType.PeerReference.Handle;
		}

		protected override global::System.Type ThresholdType {
			get => _members.ManagedPeerType;
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object it already holds; transfer decides whether the
		/// wrapper takes over javaReference or leaves it with the caller.
		/// </summary>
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
			// Passing the same signature as the start step keeps both steps on the one Java
			// constructor.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Created lazily on first registration and kept in a static field, which keeps the
		/// delegate alive for as long as Java may call it.
		/// </summary>
		static global::System.Delegate? cb_destroy;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on Destroy names this method as its connector, so it is looked up
		/// by this exact name when a managed subclass overriding Destroy is registered with Java;
		/// renaming it breaks that link.
		/// </summary>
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
			// Goes through the virtual method, so a managed override runs; without one, the base
			// Destroy calls the Java method again.
			__this.Destroy ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("destroy", "()V", "GetDestroyHandler")]
		public virtual unsafe void Destroy ()
		{
			// The key is the Java method name and JNI signature joined by a dot; both parts must
			// match the Java declaration.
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
			// Uses the overload without jnienv but the same DoNotTransfer rule, since Java still
			// owns native_task.
			var task = global::Java.Lang.Object.GetObject<DE.Halfbit.Tinybus.Impl.Task> (native_task, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.DispatchEventToBackground (task);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("dispatchEventToBackground", "(Lde/halfbit/tinybus/impl/Task;)V", "GetDispatchEventToBackground_Lde_halfbit_tinybus_impl_Task_Handler")]
		public virtual unsafe void DispatchEventToBackground (global::DE.Halfbit.Tinybus.Impl.Task task)
		{
			// One slot per Java parameter; the stack memory lives only until this method returns,
			// which is enough because the Java call is synchronous.
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			// A null task is passed to Java as a null reference rather than throwing here; how
			// Java treats it is up to the dispatcher.
			__args [0] = new global::Java.Interop.JniArgumentValue ((task is null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) task).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("dispatchEventToBackground.(Lde/halfbit/tinybus/impl/Task;)V", this, __args);
		}

		/// <summary>
		/// The $ in the JNI name marks this as a class nested in Dispatcher on the Java side; it
		/// derives from the Android.OS.Handler binding and inherits that binding's members.
		/// </summary>
		[global::Android.Runtime.Register ("de/halfbit/tinybus/impl/workers/Dispatcher$DispatcherHandler", DoNotGenerateAcw=true)]
		public class DispatcherHandler : global::Android.OS.Handler {
			/// <summary>
			/// new hides the class_ref inherited from Handler, so code in this class gets the
			/// nested Java class instead.
			/// </summary>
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
				// Same wrapping check as in Dispatcher's constructor.
				if (Handle != global::System.IntPtr.Zero)
					return;

				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				// A null looper or dispatcher becomes a null Java reference; no managed check is
				// made, so any null handling falls to the Java constructor.
				__args [0] = new global::Java.Interop.JniArgumentValue ((looper is null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) looper).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue ((dispatcher is null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) dispatcher).Handle);
				// The signature selects the two-argument Java constructor and must list the
				// parameter types in the same order as __args.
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

		/// <summary>
		/// Derives from the TaskQueue binding and overrides its peer members so lookups here target
		/// the nested SerialTaskQueue Java class.
		/// </summary>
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
					// Runs after FinishCreateInstance has returned, when the Java constructor has
					// finished with the argument; deleting the local reference does not free a
					// string that Java kept.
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
				// Reads the virtual Processing getter, so a managed override answers, and the bool
				// goes back to Java as its boolean result.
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

			/// <summary>
			/// Binds isProcessing and setProcessing as one property. Each accessor carries its own
			/// Register attribute and connector, so each can be overridden and called from Java on
			/// its own.
			/// </summary>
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
					// The bool is passed as a Java boolean, matching the Z in the signature.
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

			/// <summary>
			/// Java expects a string handle back, so the managed string is converted on every call;
			/// a null QueueName gives a null reference.
			/// </summary>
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

			/// <summary>
			/// Read-only: only getSize is bound, so there is no setter to override or call.
			/// </summary>
			public virtual unsafe int Size {
				// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus.impl.workers']/class[@name='Dispatcher.SerialTaskQueue']/method[@name='getSize' and count(parameter)=0]"
				[global::Android.Runtime.Register ("getSize", "()I", "GetGetSizeHandler")]
				get {
					// The JNI int maps directly to a C# int, so the value needs no conversion.
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("getSize.()I", this, null);
					return __rm;
				}
			}

			/// <summary>
			/// Built once when the type is initialized and shared by every instance; the name must
			/// match the nested Java class exactly.
			/// </summary>
			internal static new readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("de/halfbit/tinybus/impl/workers/Dispatcher$SerialTaskQueue", typeof (SerialTaskQueue));
		}

		/// <summary>
		/// Shared by every member of Dispatcher and, through class_ref and the threshold overrides,
		/// by the runtime; each nested class keeps its own table.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("de/halfbit/tinybus/impl/workers/Dispatcher", typeof (Dispatcher));
	}
}
