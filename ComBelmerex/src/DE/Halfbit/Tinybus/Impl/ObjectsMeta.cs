/*
 * Lets managed code use the Java class `de/halfbit/tinybus/impl/ObjectsMeta` and its nested types
 * through JNI, and lets Java call back into managed overrides. Each public virtual method turns
 * its managed arguments into JNI handles, calls the Java method by its name-plus-signature string
 * through the shared `_members` descriptor, and then frees any temporary local references. Each
 * static `n_` method runs the other way: it turns raw JNI pointers back into managed objects and
 * calls the matching virtual method. Each `Get...Handler` method builds that delegate once and
 * caches it. The nested `IEventDispatchCallback` interface, its invoker class and the
 * `SubscriberCallback` class follow the same two-way pattern; `SubscriberCallback` fields are read
 * and written directly on the Java object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DE.Halfbit.Tinybus.Impl
{
	// Metadata.xml XPath class reference: path="/api/package[@name='de.halfbit.tinybus.impl']/class[@name='ObjectsMeta']"
	[global::Android.Runtime.Register ("de/halfbit/tinybus/impl/ObjectsMeta", DoNotGenerateAcw=true)]
	public class ObjectsMeta : global::Java.Lang.Object {
		/// <summary>
		/// The JNI class handle for the Java type, read from the shared `_members` descriptor;
		/// `new` hides an inherited member of the same name.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning the shared descriptor lets base-class code resolve field and method IDs
		/// against this Java class and no other.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with `ThresholdType`, this tells the base class whether the runtime type is
		/// exactly this wrapper or a managed subclass of it.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed type registered in `_members`, compared against the instance's runtime type.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}


		/// <summary>
		/// Wraps a Java object that already exists; `transfer` says whether this wrapper takes
		/// ownership of the passed reference or leaves it with the caller.
		/// </summary>
		protected ObjectsMeta (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		// Metadata.xml XPath constructor reference: path="/api/package[@name='de.halfbit.tinybus.impl']/class[@name='ObjectsMeta']/constructor[@name='ObjectsMeta' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register (".ctor", "(Ljava/lang/Object;)V", "")]
		public unsafe ObjectsMeta (global::Java.Lang.Object obj) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle here means a Java instance is already bound to this wrapper, so no
			// second Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			// The JNI signature picks the one-argument constructor taking a `java.lang.Object` and
			// returning void.
			const string __id = "(Ljava/lang/Object;)V";
			// The argument slot is on the stack and lives only until this constructor returns,
			// which covers both create-instance calls below.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null `obj` becomes a null Java reference instead of a managed exception.
			__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : obj.Handle);
			// The runtime type is passed so that a managed subclass gets a Java instance of the
			// matching class; the result is a local reference.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
			// `TransferLocalRef` hands the local reference to the wrapper, which then owns it; it
			// must not be deleted here.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Completes construction with the same signature and arguments; this call must follow
			// `StartCreateInstance` and `SetHandle`, in that order.
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}

		/// <summary>
		/// Cached delegate for Java-to-managed calls of the first `dispatchEvents` overload; it
		/// stays null until the handler below first runs.
		/// </summary>
		static Delegate cb_dispatchEvents_Ljava_lang_Object_Ljava_util_HashMap_Ljava_util_HashMap_Lde_halfbit_tinybus_impl_ObjectsMeta_EventDispatchCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the `Register` attribute on the matching `DispatchEvents`, so the runtime can
		/// find it when wiring a managed override to Java. It creates the delegate around the `n_`
		/// method on the first call and returns the cached one after that.
		/// </summary>
		static Delegate GetDispatchEvents_Ljava_lang_Object_Ljava_util_HashMap_Ljava_util_HashMap_Lde_halfbit_tinybus_impl_ObjectsMeta_EventDispatchCallback_Handler ()
		{
			// Lazy creation: `JNINativeWrapper.CreateDelegate` wraps the static method so it can
			// be handed to native code as a callback.
			if (cb_dispatchEvents_Ljava_lang_Object_Ljava_util_HashMap_Ljava_util_HashMap_Lde_halfbit_tinybus_impl_ObjectsMeta_EventDispatchCallback_ == null)
				cb_dispatchEvents_Ljava_lang_Object_Ljava_util_HashMap_Ljava_util_HashMap_Lde_halfbit_tinybus_impl_ObjectsMeta_EventDispatchCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_DispatchEvents_Ljava_lang_Object_Ljava_util_HashMap_Ljava_util_HashMap_Lde_halfbit_tinybus_impl_ObjectsMeta_EventDispatchCallback_);
			return cb_dispatchEvents_Ljava_lang_Object_Ljava_util_HashMap_Ljava_util_HashMap_Lde_halfbit_tinybus_impl_ObjectsMeta_EventDispatchCallback_;
		}

		/// <summary>
		/// Entry point when Java calls `dispatchEvents(Object, HashMap, HashMap,
		/// EventDispatchCallback)`. It finds the managed peer for `native__this`, converts each
		/// argument, and calls the virtual method so that a managed override runs.
		/// </summary>
		static void n_DispatchEvents_Ljava_lang_Object_Ljava_util_HashMap_Ljava_util_HashMap_Lde_halfbit_tinybus_impl_ObjectsMeta_EventDispatchCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_obj, IntPtr native_receivers, IntPtr native_metas, IntPtr native__callback)
		{
			// `DoNotTransfer` is used because the references passed into a native method stay
			// owned by the Java caller.
			global::DE.Halfbit.Tinybus.Impl.ObjectsMeta __this = global::Java.Lang.Object.GetObject<global::DE.Halfbit.Tinybus.Impl.ObjectsMeta> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Object? obj = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_obj, JniHandleOwnership.DoNotTransfer);
			// Wraps the Java `HashMap` as a managed `IDictionary` keyed by `Class` with `HashSet`
			// values; the dictionary refers to the Java map rather than holding its own copy of
			// the entries.
			global::System.Collections.Generic.IDictionary<global::Java.Lang.Class, global::Java.Util.HashSet>? receivers = global::Android.Runtime.JavaDictionary<global::Java.Lang.Class, global::Java.Util.HashSet>.FromJniHandle (native_receivers, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<global::Java.Lang.Class, global::DE.Halfbit.Tinybus.Impl.ObjectsMeta>? metas = global::Android.Runtime.JavaDictionary<global::Java.Lang.Class, global::DE.Halfbit.Tinybus.Impl.ObjectsMeta>.FromJniHandle (native_metas, JniHandleOwnership.DoNotTransfer);
			global::DE.Halfbit.Tinybus.Impl.ObjectsMeta.IEventDispatchCallback? callback = global::Java.Lang.Object.GetObject<global::DE.Halfbit.Tinybus.Impl.ObjectsMeta.IEventDispatchCallback> (native__callback, JniHandleOwnership.DoNotTransfer);
			// The `!` operators only silence nullable warnings; a null Java argument still arrives
			// here as null.
			__this.DispatchEvents (obj!, receivers!, metas!, callback!);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus.impl']/class[@name='ObjectsMeta']/method[@name='dispatchEvents' and count(parameter)=4 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.util.HashMap&lt;java.lang.Class, java.util.HashSet&gt;'] and parameter[3][@type='java.util.HashMap&lt;java.lang.Class, de.halfbit.tinybus.impl.ObjectsMeta&gt;'] and parameter[4][@type='de.halfbit.tinybus.impl.ObjectsMeta.EventDispatchCallback']]"
		[Register ("dispatchEvents", "(Ljava/lang/Object;Ljava/util/HashMap;Ljava/util/HashMap;Lde/halfbit/tinybus/impl/ObjectsMeta$EventDispatchCallback;)V", "GetDispatchEvents_Ljava_lang_Object_Ljava_util_HashMap_Ljava_util_HashMap_Lde_halfbit_tinybus_impl_ObjectsMeta_EventDispatchCallback_Handler")]
		public virtual unsafe void DispatchEvents (global::Java.Lang.Object obj, global::System.Collections.Generic.IDictionary<global::Java.Lang.Class, global::Java.Util.HashSet> receivers, global::System.Collections.Generic.IDictionary<global::Java.Lang.Class, global::DE.Halfbit.Tinybus.Impl.ObjectsMeta> metas, global::DE.Halfbit.Tinybus.Impl.ObjectsMeta.IEventDispatchCallback callback)
		{
			// Method name and JNI signature together pick this overload. The other overload has
			// the same Java name and differs only in the order of its `HashMap` and `Object`
			// parameters.
			const string __id = "dispatchEvents.(Ljava/lang/Object;Ljava/util/HashMap;Ljava/util/HashMap;Lde/halfbit/tinybus/impl/ObjectsMeta$EventDispatchCallback;)V";
			// Produces a local Java reference for the map, which this method owns and must
			// release.
			IntPtr native_receivers = global::Android.Runtime.JavaDictionary<global::Java.Lang.Class, global::Java.Util.HashSet>.ToLocalJniHandle (receivers);
			IntPtr native_metas = global::Android.Runtime.JavaDictionary<global::Java.Lang.Class, global::DE.Halfbit.Tinybus.Impl.ObjectsMeta>.ToLocalJniHandle (metas);
			// `try`/`finally` frees both map references even if the Java call throws, so repeated
			// calls do not fill the JNI local reference table.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : obj.Handle);
				__args [1] = new JniArgumentValue (native_receivers);
				__args [2] = new JniArgumentValue (native_metas);
				// The callback interface is cast to `Java.Lang.Object` to reach its handle; a null
				// callback passes a null reference.
				__args [3] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				// Virtual invocation: if the Java object's class overrides `dispatchEvents`, that
				// override runs. A managed override is reached back through `n_DispatchEvents...`.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_receivers);
				JNIEnv.DeleteLocalRef (native_metas);
			}
		}

		/// <summary>
		/// Cached delegate for the second `dispatchEvents` overload, whose first parameter is the
		/// producers map.
		/// </summary>
		static Delegate cb_dispatchEvents_Ljava_util_HashMap_Ljava_lang_Object_Ljava_util_HashMap_Lde_halfbit_tinybus_impl_ObjectsMeta_EventDispatchCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the bridge delegate to the producers-first `n_` method on first use and caches
		/// it; the `Register` attribute below names this handler.
		/// </summary>
		static Delegate GetDispatchEvents_Ljava_util_HashMap_Ljava_lang_Object_Ljava_util_HashMap_Lde_halfbit_tinybus_impl_ObjectsMeta_EventDispatchCallback_Handler ()
		{
			if (cb_dispatchEvents_Ljava_util_HashMap_Ljava_lang_Object_Ljava_util_HashMap_Lde_halfbit_tinybus_impl_ObjectsMeta_EventDispatchCallback_ == null)
				cb_dispatchEvents_Ljava_util_HashMap_Ljava_lang_Object_Ljava_util_HashMap_Lde_halfbit_tinybus_impl_ObjectsMeta_EventDispatchCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_DispatchEvents_Ljava_util_HashMap_Ljava_lang_Object_Ljava_util_HashMap_Lde_halfbit_tinybus_impl_ObjectsMeta_EventDispatchCallback_);
			return cb_dispatchEvents_Ljava_util_HashMap_Ljava_lang_Object_Ljava_util_HashMap_Lde_halfbit_tinybus_impl_ObjectsMeta_EventDispatchCallback_;
		}

		/// <summary>
		/// Java-to-managed path for `dispatchEvents(HashMap, Object, HashMap,
		/// EventDispatchCallback)`: arguments are converted in Java order and forwarded to the
		/// producers-first virtual overload.
		/// </summary>
		static void n_DispatchEvents_Ljava_util_HashMap_Ljava_lang_Object_Ljava_util_HashMap_Lde_halfbit_tinybus_impl_ObjectsMeta_EventDispatchCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_producers, IntPtr native_receiver, IntPtr native_metas, IntPtr native__callback)
		{
			global::DE.Halfbit.Tinybus.Impl.ObjectsMeta __this = global::Java.Lang.Object.GetObject<global::DE.Halfbit.Tinybus.Impl.ObjectsMeta> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Here the map values are plain `Java.Lang.Object`, unlike the `HashSet` values of the
			// receivers map.
			global::System.Collections.Generic.IDictionary<global::Java.Lang.Class, global::Java.Lang.Object>? producers = global::Android.Runtime.JavaDictionary<global::Java.Lang.Class, global::Java.Lang.Object>.FromJniHandle (native_producers, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object? receiver = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_receiver, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<global::Java.Lang.Class, global::DE.Halfbit.Tinybus.Impl.ObjectsMeta>? metas = global::Android.Runtime.JavaDictionary<global::Java.Lang.Class, global::DE.Halfbit.Tinybus.Impl.ObjectsMeta>.FromJniHandle (native_metas, JniHandleOwnership.DoNotTransfer);
			global::DE.Halfbit.Tinybus.Impl.ObjectsMeta.IEventDispatchCallback? callback = global::Java.Lang.Object.GetObject<global::DE.Halfbit.Tinybus.Impl.ObjectsMeta.IEventDispatchCallback> (native__callback, JniHandleOwnership.DoNotTransfer);
			// Overload resolution uses the dictionary type of the first argument, so this reaches
			// the producers-first `DispatchEvents` and not the other one.
			__this.DispatchEvents (producers!, receiver!, metas!, callback!);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus.impl']/class[@name='ObjectsMeta']/method[@name='dispatchEvents' and count(parameter)=4 and parameter[1][@type='java.util.HashMap&lt;java.lang.Class, java.lang.Object&gt;'] and parameter[2][@type='java.lang.Object'] and parameter[3][@type='java.util.HashMap&lt;java.lang.Class, de.halfbit.tinybus.impl.ObjectsMeta&gt;'] and parameter[4][@type='de.halfbit.tinybus.impl.ObjectsMeta.EventDispatchCallback']]"
		[Register ("dispatchEvents", "(Ljava/util/HashMap;Ljava/lang/Object;Ljava/util/HashMap;Lde/halfbit/tinybus/impl/ObjectsMeta$EventDispatchCallback;)V", "GetDispatchEvents_Ljava_util_HashMap_Ljava_lang_Object_Ljava_util_HashMap_Lde_halfbit_tinybus_impl_ObjectsMeta_EventDispatchCallback_Handler")]
		public virtual unsafe void DispatchEvents (global::System.Collections.Generic.IDictionary<global::Java.Lang.Class, global::Java.Lang.Object> producers, global::Java.Lang.Object receiver, global::System.Collections.Generic.IDictionary<global::Java.Lang.Class, global::DE.Halfbit.Tinybus.Impl.ObjectsMeta> metas, global::DE.Halfbit.Tinybus.Impl.ObjectsMeta.IEventDispatchCallback callback)
		{
			// This signature puts the producers `HashMap` before the receiver `Object`; swapping
			// arguments between the two overloads would call a different Java method.
			const string __id = "dispatchEvents.(Ljava/util/HashMap;Ljava/lang/Object;Ljava/util/HashMap;Lde/halfbit/tinybus/impl/ObjectsMeta$EventDispatchCallback;)V";
			// Local reference to the producers map, released in `finally`.
			IntPtr native_producers = global::Android.Runtime.JavaDictionary<global::Java.Lang.Class, global::Java.Lang.Object>.ToLocalJniHandle (producers);
			IntPtr native_metas = global::Android.Runtime.JavaDictionary<global::Java.Lang.Class, global::DE.Halfbit.Tinybus.Impl.ObjectsMeta>.ToLocalJniHandle (metas);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_producers);
				// A null receiver is passed to Java as a null reference.
				__args [1] = new JniArgumentValue ((receiver == null) ? IntPtr.Zero : receiver.Handle);
				__args [2] = new JniArgumentValue (native_metas);
				__args [3] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				// Returns only after the Java method has finished.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_producers);
				JNIEnv.DeleteLocalRef (native_metas);
			}
		}

		/// <summary>
		/// Cached delegate for `getEventCallback`, built on first use.
		/// </summary>
		static Delegate cb_getEventCallback_Ljava_lang_Class_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps `n_GetEventCallback_Ljava_lang_Class_` as a `Func` returning a JNI handle,
		/// for registration with Java.
		/// </summary>
		static Delegate GetGetEventCallback_Ljava_lang_Class_Handler ()
		{
			if (cb_getEventCallback_Ljava_lang_Class_ == null)
				cb_getEventCallback_Ljava_lang_Class_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetEventCallback_Ljava_lang_Class_);
			return cb_getEventCallback_Ljava_lang_Class_;
		}

		/// <summary>
		/// Java-to-managed path for `getEventCallback`: the class argument is converted, the
		/// virtual method runs, and its result goes back to Java as a handle.
		/// </summary>
		static IntPtr n_GetEventCallback_Ljava_lang_Class_ (IntPtr jnienv, IntPtr native__this, IntPtr native_eventClass)
		{
			global::DE.Halfbit.Tinybus.Impl.ObjectsMeta __this = global::Java.Lang.Object.GetObject<global::DE.Halfbit.Tinybus.Impl.ObjectsMeta> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Class? eventClass = global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (native_eventClass, JniHandleOwnership.DoNotTransfer);
			global::DE.Halfbit.Tinybus.Impl.ObjectsMeta.SubscriberCallback __ret = __this.GetEventCallback (eventClass!);
			// `ToLocalJniHandle` gives Java a new local reference, which the native return passes
			// over to the caller; a null result returns a null handle.
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus.impl']/class[@name='ObjectsMeta']/method[@name='getEventCallback' and count(parameter)=1 and parameter[1][@type='java.lang.Class']]"
		[Register ("getEventCallback", "(Ljava/lang/Class;)Lde/halfbit/tinybus/impl/ObjectsMeta$SubscriberCallback;", "GetGetEventCallback_Ljava_lang_Class_Handler")]
		public virtual unsafe global::DE.Halfbit.Tinybus.Impl.ObjectsMeta.SubscriberCallback GetEventCallback (global::Java.Lang.Class eventClass)
		{
			// The signature declares a `SubscriberCallback` return type.
			const string __id = "getEventCallback.(Ljava/lang/Class;)Lde/halfbit/tinybus/impl/ObjectsMeta$SubscriberCallback;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((eventClass == null) ? IntPtr.Zero : eventClass.Handle);
			// `TransferLocalRef` lets the returned wrapper own the local reference produced by the
			// call; a null Java result gives a null managed value.
			return global::Java.Lang.Object.GetObject<global::DE.Halfbit.Tinybus.Impl.ObjectsMeta.SubscriberCallback> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for `hasRegisteredObject`, created on first use.
		/// </summary>
		static Delegate cb_hasRegisteredObject_Ljava_lang_Object_Ljava_util_HashMap_Ljava_util_HashMap_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the `Func` delegate returning `bool` around the `n_` method and returns
		/// the cached instance afterwards.
		/// </summary>
		static Delegate GetHasRegisteredObject_Ljava_lang_Object_Ljava_util_HashMap_Ljava_util_HashMap_Handler ()
		{
			if (cb_hasRegisteredObject_Ljava_lang_Object_Ljava_util_HashMap_Ljava_util_HashMap_ == null)
				cb_hasRegisteredObject_Ljava_lang_Object_Ljava_util_HashMap_Ljava_util_HashMap_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_HasRegisteredObject_Ljava_lang_Object_Ljava_util_HashMap_Ljava_util_HashMap_);
			return cb_hasRegisteredObject_Ljava_lang_Object_Ljava_util_HashMap_Ljava_util_HashMap_;
		}

		/// <summary>
		/// Java-to-managed path for `hasRegisteredObject`: converts the object and both maps, then
		/// returns the managed override's `bool` straight back to Java.
		/// </summary>
		static bool n_HasRegisteredObject_Ljava_lang_Object_Ljava_util_HashMap_Ljava_util_HashMap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_obj, IntPtr native_receivers, IntPtr native_producers)
		{
			global::DE.Halfbit.Tinybus.Impl.ObjectsMeta __this = global::Java.Lang.Object.GetObject<global::DE.Halfbit.Tinybus.Impl.ObjectsMeta> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Object? obj = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_obj, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<global::Java.Lang.Class, global::Java.Util.HashSet>? receivers = global::Android.Runtime.JavaDictionary<global::Java.Lang.Class, global::Java.Util.HashSet>.FromJniHandle (native_receivers, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<global::Java.Lang.Class, global::Java.Lang.Object>? producers = global::Android.Runtime.JavaDictionary<global::Java.Lang.Class, global::Java.Lang.Object>.FromJniHandle (native_producers, JniHandleOwnership.DoNotTransfer);
			// The receivers map has `HashSet` values and the producers map has `Object` values,
			// matching the Java parameter order.
			bool __ret = __this.HasRegisteredObject (obj!, receivers!, producers!);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus.impl']/class[@name='ObjectsMeta']/method[@name='hasRegisteredObject' and count(parameter)=3 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.util.HashMap&lt;java.lang.Class, java.util.HashSet&gt;'] and parameter[3][@type='java.util.HashMap&lt;java.lang.Class, java.lang.Object&gt;']]"
		[Register ("hasRegisteredObject", "(Ljava/lang/Object;Ljava/util/HashMap;Ljava/util/HashMap;)Z", "GetHasRegisteredObject_Ljava_lang_Object_Ljava_util_HashMap_Ljava_util_HashMap_Handler")]
		public virtual unsafe bool HasRegisteredObject (global::Java.Lang.Object obj, global::System.Collections.Generic.IDictionary<global::Java.Lang.Class, global::Java.Util.HashSet> receivers, global::System.Collections.Generic.IDictionary<global::Java.Lang.Class, global::Java.Lang.Object> producers)
		{
			// The `Z` return code selects the `boolean`-returning Java method.
			const string __id = "hasRegisteredObject.(Ljava/lang/Object;Ljava/util/HashMap;Ljava/util/HashMap;)Z";
			// Two temporary local map references are made here, and both are freed in the
			// `finally` block.
			IntPtr native_receivers = global::Android.Runtime.JavaDictionary<global::Java.Lang.Class, global::Java.Util.HashSet>.ToLocalJniHandle (receivers);
			IntPtr native_producers = global::Android.Runtime.JavaDictionary<global::Java.Lang.Class, global::Java.Lang.Object>.ToLocalJniHandle (producers);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : obj.Handle);
				__args [1] = new JniArgumentValue (native_receivers);
				__args [2] = new JniArgumentValue (native_producers);
				// The result is saved in a local so the `finally` cleanup runs before the method
				// returns it.
				bool __ret = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __ret;
			} finally {
				JNIEnv.DeleteLocalRef (native_receivers);
				JNIEnv.DeleteLocalRef (native_producers);
			}
		}

		/// <summary>
		/// Cached delegate for `registerAtProducers`.
		/// </summary>
		static Delegate cb_registerAtProducers_Ljava_lang_Object_Ljava_util_HashMap_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the four-pointer `Action` bridge to `n_RegisterAtProducers...` and caches
		/// it.
		/// </summary>
		static Delegate GetRegisterAtProducers_Ljava_lang_Object_Ljava_util_HashMap_Handler ()
		{
			if (cb_registerAtProducers_Ljava_lang_Object_Ljava_util_HashMap_ == null)
				cb_registerAtProducers_Ljava_lang_Object_Ljava_util_HashMap_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_RegisterAtProducers_Ljava_lang_Object_Ljava_util_HashMap_);
			return cb_registerAtProducers_Ljava_lang_Object_Ljava_util_HashMap_;
		}

		/// <summary>
		/// Java-to-managed path for `registerAtProducers`: converts the object and producers map,
		/// then calls the virtual method.
		/// </summary>
		static void n_RegisterAtProducers_Ljava_lang_Object_Ljava_util_HashMap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_obj, IntPtr native_producers)
		{
			global::DE.Halfbit.Tinybus.Impl.ObjectsMeta __this = global::Java.Lang.Object.GetObject<global::DE.Halfbit.Tinybus.Impl.ObjectsMeta> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Object? obj = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_obj, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<global::Java.Lang.Class, global::Java.Lang.Object>? producers = global::Android.Runtime.JavaDictionary<global::Java.Lang.Class, global::Java.Lang.Object>.FromJniHandle (native_producers, JniHandleOwnership.DoNotTransfer);
			__this.RegisterAtProducers (obj!, producers!);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus.impl']/class[@name='ObjectsMeta']/method[@name='registerAtProducers' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.util.HashMap&lt;java.lang.Class, java.lang.Object&gt;']]"
		[Register ("registerAtProducers", "(Ljava/lang/Object;Ljava/util/HashMap;)V", "GetRegisterAtProducers_Ljava_lang_Object_Ljava_util_HashMap_Handler")]
		public virtual unsafe void RegisterAtProducers (global::Java.Lang.Object obj, global::System.Collections.Generic.IDictionary<global::Java.Lang.Class, global::Java.Lang.Object> producers)
		{
			// Takes one object and the producers map (`Class` keys, `Object` values) and returns
			// void.
			const string __id = "registerAtProducers.(Ljava/lang/Object;Ljava/util/HashMap;)V";
			// Local reference to the producers map, owned here and freed in `finally`.
			IntPtr native_producers = global::Android.Runtime.JavaDictionary<global::Java.Lang.Class, global::Java.Lang.Object>.ToLocalJniHandle (producers);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : obj.Handle);
				__args [1] = new JniArgumentValue (native_producers);
				// Any change the Java method makes to the map affects the caller's dictionary only
				// if `ToLocalJniHandle` reused that dictionary's Java map rather than building a
				// new one. Callers that need to see changes should pass a dictionary already
				// backed by Java.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_producers);
			}
		}

		/// <summary>
		/// Cached delegate for `registerAtReceivers`.
		/// </summary>
		static Delegate cb_registerAtReceivers_Ljava_lang_Object_Ljava_util_HashMap_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates and caches the bridge delegate for `registerAtReceivers`.
		/// </summary>
		static Delegate GetRegisterAtReceivers_Ljava_lang_Object_Ljava_util_HashMap_Handler ()
		{
			if (cb_registerAtReceivers_Ljava_lang_Object_Ljava_util_HashMap_ == null)
				cb_registerAtReceivers_Ljava_lang_Object_Ljava_util_HashMap_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_RegisterAtReceivers_Ljava_lang_Object_Ljava_util_HashMap_);
			return cb_registerAtReceivers_Ljava_lang_Object_Ljava_util_HashMap_;
		}

		/// <summary>
		/// Java-to-managed path for `registerAtReceivers`, with a receivers map whose values are
		/// `HashSet`.
		/// </summary>
		static void n_RegisterAtReceivers_Ljava_lang_Object_Ljava_util_HashMap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_obj, IntPtr native_receivers)
		{
			global::DE.Halfbit.Tinybus.Impl.ObjectsMeta __this = global::Java.Lang.Object.GetObject<global::DE.Halfbit.Tinybus.Impl.ObjectsMeta> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Object? obj = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_obj, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<global::Java.Lang.Class, global::Java.Util.HashSet>? receivers = global::Android.Runtime.JavaDictionary<global::Java.Lang.Class, global::Java.Util.HashSet>.FromJniHandle (native_receivers, JniHandleOwnership.DoNotTransfer);
			__this.RegisterAtReceivers (obj!, receivers!);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus.impl']/class[@name='ObjectsMeta']/method[@name='registerAtReceivers' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.util.HashMap&lt;java.lang.Class, java.util.HashSet&gt;']]"
		[Register ("registerAtReceivers", "(Ljava/lang/Object;Ljava/util/HashMap;)V", "GetRegisterAtReceivers_Ljava_lang_Object_Ljava_util_HashMap_Handler")]
		public virtual unsafe void RegisterAtReceivers (global::Java.Lang.Object obj, global::System.Collections.Generic.IDictionary<global::Java.Lang.Class, global::Java.Util.HashSet> receivers)
		{
			// Same shape as `registerAtProducers`, but the map has `HashSet` values.
			const string __id = "registerAtReceivers.(Ljava/lang/Object;Ljava/util/HashMap;)V";
			// Temporary local reference for the receivers map, released in `finally`.
			IntPtr native_receivers = global::Android.Runtime.JavaDictionary<global::Java.Lang.Class, global::Java.Util.HashSet>.ToLocalJniHandle (receivers);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : obj.Handle);
				__args [1] = new JniArgumentValue (native_receivers);
				// Virtual call on the Java instance behind this wrapper.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_receivers);
			}
		}

		/// <summary>
		/// Cached delegate for `unregisterFromProducers`.
		/// </summary>
		static Delegate cb_unregisterFromProducers_Ljava_lang_Object_Ljava_util_HashMap_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily builds the bridge delegate for `unregisterFromProducers`.
		/// </summary>
		static Delegate GetUnregisterFromProducers_Ljava_lang_Object_Ljava_util_HashMap_Handler ()
		{
			if (cb_unregisterFromProducers_Ljava_lang_Object_Ljava_util_HashMap_ == null)
				cb_unregisterFromProducers_Ljava_lang_Object_Ljava_util_HashMap_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_UnregisterFromProducers_Ljava_lang_Object_Ljava_util_HashMap_);
			return cb_unregisterFromProducers_Ljava_lang_Object_Ljava_util_HashMap_;
		}

		/// <summary>
		/// Java-to-managed path for `unregisterFromProducers`: converts its arguments and forwards
		/// them to the virtual method.
		/// </summary>
		static void n_UnregisterFromProducers_Ljava_lang_Object_Ljava_util_HashMap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_obj, IntPtr native_producers)
		{
			global::DE.Halfbit.Tinybus.Impl.ObjectsMeta __this = global::Java.Lang.Object.GetObject<global::DE.Halfbit.Tinybus.Impl.ObjectsMeta> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Object? obj = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_obj, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<global::Java.Lang.Class, global::Java.Lang.Object>? producers = global::Android.Runtime.JavaDictionary<global::Java.Lang.Class, global::Java.Lang.Object>.FromJniHandle (native_producers, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterFromProducers (obj!, producers!);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus.impl']/class[@name='ObjectsMeta']/method[@name='unregisterFromProducers' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.util.HashMap&lt;java.lang.Class, java.lang.Object&gt;']]"
		[Register ("unregisterFromProducers", "(Ljava/lang/Object;Ljava/util/HashMap;)V", "GetUnregisterFromProducers_Ljava_lang_Object_Ljava_util_HashMap_Handler")]
		public virtual unsafe void UnregisterFromProducers (global::Java.Lang.Object obj, global::System.Collections.Generic.IDictionary<global::Java.Lang.Class, global::Java.Lang.Object> producers)
		{
			// Counterpart of `registerAtProducers`, with the same parameter types.
			const string __id = "unregisterFromProducers.(Ljava/lang/Object;Ljava/util/HashMap;)V";
			// The producers map is sent as a local reference and freed after the call.
			IntPtr native_producers = global::Android.Runtime.JavaDictionary<global::Java.Lang.Class, global::Java.Lang.Object>.ToLocalJniHandle (producers);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : obj.Handle);
				__args [1] = new JniArgumentValue (native_producers);
				// The map reference is still valid here because it is only deleted in the
				// `finally` block.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_producers);
			}
		}

		/// <summary>
		/// Cached delegate for `unregisterFromReceivers`.
		/// </summary>
		static Delegate cb_unregisterFromReceivers_Ljava_lang_Object_Ljava_util_HashMap_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily builds the bridge delegate for `unregisterFromReceivers`.
		/// </summary>
		static Delegate GetUnregisterFromReceivers_Ljava_lang_Object_Ljava_util_HashMap_Handler ()
		{
			if (cb_unregisterFromReceivers_Ljava_lang_Object_Ljava_util_HashMap_ == null)
				cb_unregisterFromReceivers_Ljava_lang_Object_Ljava_util_HashMap_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_UnregisterFromReceivers_Ljava_lang_Object_Ljava_util_HashMap_);
			return cb_unregisterFromReceivers_Ljava_lang_Object_Ljava_util_HashMap_;
		}

		/// <summary>
		/// Java-to-managed path for `unregisterFromReceivers`.
		/// </summary>
		static void n_UnregisterFromReceivers_Ljava_lang_Object_Ljava_util_HashMap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_obj, IntPtr native_receivers)
		{
			global::DE.Halfbit.Tinybus.Impl.ObjectsMeta __this = global::Java.Lang.Object.GetObject<global::DE.Halfbit.Tinybus.Impl.ObjectsMeta> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Object? obj = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_obj, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<global::Java.Lang.Class, global::Java.Util.HashSet>? receivers = global::Android.Runtime.JavaDictionary<global::Java.Lang.Class, global::Java.Util.HashSet>.FromJniHandle (native_receivers, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterFromReceivers (obj!, receivers!);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus.impl']/class[@name='ObjectsMeta']/method[@name='unregisterFromReceivers' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.util.HashMap&lt;java.lang.Class, java.util.HashSet&gt;']]"
		[Register ("unregisterFromReceivers", "(Ljava/lang/Object;Ljava/util/HashMap;)V", "GetUnregisterFromReceivers_Ljava_lang_Object_Ljava_util_HashMap_Handler")]
		public virtual unsafe void UnregisterFromReceivers (global::Java.Lang.Object obj, global::System.Collections.Generic.IDictionary<global::Java.Lang.Class, global::Java.Util.HashSet> receivers)
		{
			// Counterpart of `registerAtReceivers`, with the same parameter types.
			const string __id = "unregisterFromReceivers.(Ljava/lang/Object;Ljava/util/HashMap;)V";
			// Temporary local reference to the receivers map.
			IntPtr native_receivers = global::Android.Runtime.JavaDictionary<global::Java.Lang.Class, global::Java.Util.HashSet>.ToLocalJniHandle (receivers);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((obj == null) ? IntPtr.Zero : obj.Handle);
				__args [1] = new JniArgumentValue (native_receivers);
				// The call completes before the local reference is deleted.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_receivers);
			}
		}

		/// <summary>
		/// Shared descriptor for the Java class. Every member above uses it to find the class and
		/// look up method IDs by their name-plus-signature strings.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("de/halfbit/tinybus/impl/ObjectsMeta", typeof (ObjectsMeta));

		// Metadata.xml XPath interface reference: path="/api/package[@name='de.halfbit.tinybus.impl']/class[@name='ObjectsMeta']/interface[@name='ObjectsMeta.EventDispatchCallback']"
		[Register ("de/halfbit/tinybus/impl/ObjectsMeta$EventDispatchCallback", "", "DE.Halfbit.Tinybus.Impl.ObjectsMeta/IEventDispatchCallbackInvoker")]
		public interface IEventDispatchCallback : IJavaObject, IDisposable
		{

			// Metadata.xml XPath method reference: path="/api/package[@name='de.halfbit.tinybus.impl']/class[@name='ObjectsMeta.EventDispatchCallback']/method[@name='dispatchEvent' and count(parameter)=3 and parameter[1][@type='de.halfbit.tinybus.impl.ObjectsMeta.SubscriberCallback'] and parameter[2][@type='java.lang.Object'] and parameter[3][@type='java.lang.Object']]"
			[Register ("dispatchEvent", "(Lde/halfbit/tinybus/impl/ObjectsMeta$SubscriberCallback;Ljava/lang/Object;Ljava/lang/Object;)V", "GetDispatchEvent_Lde_halfbit_tinybus_impl_ObjectsMeta_SubscriberCallback_Ljava_lang_Object_Ljava_lang_Object_Handler:DE.Halfbit.Tinybus.Impl.ObjectsMeta/IEventDispatchCallbackInvoker, Belmerex.Binding.Android")]
			void DispatchEvent (global::DE.Halfbit.Tinybus.Impl.ObjectsMeta.SubscriberCallback p0, global::Java.Lang.Object p1, global::Java.Lang.Object p2);

		}



		// Metadata.xml XPath class reference: path="/api/package[@name='de.halfbit.tinybus.impl']/class[@name='ObjectsMeta.EventDispatchCallback']"
		[Register ("de/halfbit/tinybus/impl/ObjectsMeta$EventDispatchCallback", DoNotGenerateAcw=true)]
		internal class IEventDispatchCallbackInvoker : global::Java.Lang.Object, IEventDispatchCallback {

			/// <summary>
			/// Returns the managed view of a Java object that implements `EventDispatchCallback`;
			/// `transfer` decides who owns `handle` afterwards.
			/// </summary>
			public static IEventDispatchCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				// The runtime picks or creates the managed wrapper for the handle.
				return global::Java.Lang.Object.GetObject<IEventDispatchCallback> (handle, transfer);
			}

			/// <summary>
			/// Handle of the interface type itself, used only by `Validate` to check that an object
			/// implements it.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Unlike the other wrappers, this returns the concrete class of the wrapped object,
			/// captured in the constructor.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global reference to the wrapped object's runtime class. It is set in the constructor
			/// and released in `Dispose`, and method IDs are looked up against it.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the descriptor for the interface type.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Runs before the base constructor, so an object that does not implement the interface
			/// is rejected before any wrapper is built. By the JNI rules a null handle passes,
			/// because `IsInstanceOf` accepts null.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				// The message names the object's actual Java class, which helps trace a failed
				// conversion.
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "de.halfbit.tinybus.impl.ObjectsMeta.EventDispatchCallback"));
				return handle;
			}

			/// <summary>
			/// Frees the global class reference at most once; zeroing it makes a second `Dispose`
			/// skip the delete. The base class then releases the instance handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// After validation, `GetObjectClass` returns a local reference. It is promoted to a
			/// global reference so it stays valid beyond the current native frame, and the local
			/// one is deleted.
			/// </summary>
			public IEventDispatchCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Cached delegate for Java calling `dispatchEvent` on a managed implementation of the
			/// interface.
			/// </summary>
			static Delegate cb_dispatchEvent_Lde_halfbit_tinybus_impl_ObjectsMeta_SubscriberCallback_Ljava_lang_Object_Ljava_lang_Object_;
#pragma warning disable 0169
			/// <summary>
			/// Named in the interface's `Register` attribute together with this invoker type, so
			/// the runtime can wire managed implementations to Java.
			/// </summary>
			static Delegate GetDispatchEvent_Lde_halfbit_tinybus_impl_ObjectsMeta_SubscriberCallback_Ljava_lang_Object_Ljava_lang_Object_Handler ()
			{
				if (cb_dispatchEvent_Lde_halfbit_tinybus_impl_ObjectsMeta_SubscriberCallback_Ljava_lang_Object_Ljava_lang_Object_ == null)
					cb_dispatchEvent_Lde_halfbit_tinybus_impl_ObjectsMeta_SubscriberCallback_Ljava_lang_Object_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_DispatchEvent_Lde_halfbit_tinybus_impl_ObjectsMeta_SubscriberCallback_Ljava_lang_Object_Ljava_lang_Object_);
				return cb_dispatchEvent_Lde_halfbit_tinybus_impl_ObjectsMeta_SubscriberCallback_Ljava_lang_Object_Ljava_lang_Object_;
			}

			/// <summary>
			/// Java-to-managed path: the receiving object and all three arguments are converted
			/// without taking ownership, then passed to the managed `DispatchEvent`.
			/// </summary>
			static void n_DispatchEvent_Lde_halfbit_tinybus_impl_ObjectsMeta_SubscriberCallback_Ljava_lang_Object_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
			{
				global::DE.Halfbit.Tinybus.Impl.ObjectsMeta.IEventDispatchCallback __this = global::Java.Lang.Object.GetObject<global::DE.Halfbit.Tinybus.Impl.ObjectsMeta.IEventDispatchCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::DE.Halfbit.Tinybus.Impl.ObjectsMeta.SubscriberCallback p0 = global::Java.Lang.Object.GetObject<global::DE.Halfbit.Tinybus.Impl.ObjectsMeta.SubscriberCallback> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				global::Java.Lang.Object p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p1, JniHandleOwnership.DoNotTransfer)!;
				global::Java.Lang.Object p2 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p2, JniHandleOwnership.DoNotTransfer)!;
				// Interface dispatch reaches whichever managed class implements
				// `IEventDispatchCallback`.
				__this.DispatchEvent (p0, p1, p2);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID cached per invoker instance; zero means it has not been looked up yet.
			/// </summary>
			IntPtr id_dispatchEvent_Lde_halfbit_tinybus_impl_ObjectsMeta_SubscriberCallback_Ljava_lang_Object_Ljava_lang_Object_;
			/// <summary>
			/// Managed-to-Java path: calls `dispatchEvent` on the wrapped Java object with a
			/// subscriber callback and two objects.
			/// </summary>
			public unsafe void DispatchEvent (global::DE.Halfbit.Tinybus.Impl.ObjectsMeta.SubscriberCallback p0, global::Java.Lang.Object p1, global::Java.Lang.Object p2)
			{
				// The lookup uses `class_ref`, the concrete class, so the ID matches that class's
				// implementation.
				if (id_dispatchEvent_Lde_halfbit_tinybus_impl_ObjectsMeta_SubscriberCallback_Ljava_lang_Object_Ljava_lang_Object_ == IntPtr.Zero)
					id_dispatchEvent_Lde_halfbit_tinybus_impl_ObjectsMeta_SubscriberCallback_Ljava_lang_Object_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "dispatchEvent", "(Lde/halfbit/tinybus/impl/ObjectsMeta$SubscriberCallback;Ljava/lang/Object;Ljava/lang/Object;)V");
				// Unlike the rest of this file, this uses a `JValue` argument array and `JNIEnv`
				// calls rather than the `_members` descriptor.
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
					// A virtual JNI call on this wrapper's handle; the stack arguments are only
					// valid during this call.
					JNIEnv.CallVoidMethod (Handle, id_dispatchEvent_Lde_halfbit_tinybus_impl_ObjectsMeta_SubscriberCallback_Ljava_lang_Object_Ljava_lang_Object_, __args);
			}

			/// <summary>
			/// Descriptor for the interface type, used for `java_class_ref` and `ThresholdType`.
			/// </summary>
			internal static readonly JniPeerMembers _members = new JniPeerMembers ("de/halfbit/tinybus/impl/ObjectsMeta$EventDispatchCallback", typeof (IEventDispatchCallbackInvoker));
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='de.halfbit.tinybus.impl']/class[@name='ObjectsMeta.SubscriberCallback']"
		[Register ("de/halfbit/tinybus/impl/ObjectsMeta$SubscriberCallback", DoNotGenerateAcw=true)]
		public class SubscriberCallback : global::Java.Lang.Object {


			/// <summary>
			/// Wraps an existing Java `SubscriberCallback` reference; `transfer` sets who owns it.
			/// </summary>
			protected SubscriberCallback (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
			// Metadata.xml XPath field reference: path="/api/package[@name='de.halfbit.tinybus.impl']/class[@name='ObjectsMeta.SubscriberCallback']/field[@name='method']"
			[Register ("method")]
			public global::Java.Lang.Reflect.Method Method {
				// Reads the Java `method` field. `GetObjectValue` returns a local reference, which
				// the returned wrapper takes over.
				get {
					const string __id = "method.Ljava/lang/reflect/Method;";
					var __v = _members.InstanceFields.GetObjectValue (__id, this);
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Reflect.Method> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
				// Writes the field from a temporary local reference. The Java field keeps its own
				// reference, so the local one is deleted in `finally`.
				set {
					const string __id = "method.Ljava/lang/reflect/Method;";
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='de.halfbit.tinybus.impl']/class[@name='ObjectsMeta.SubscriberCallback']/field[@name='mode']"
			[Register ("mode")]
			public int Mode {
				// An `int` field is read directly, with no reference handling.
				get {
					const string __id = "mode.I";

					var __v = _members.InstanceFields.GetInt32Value (__id, this);
					return __v;
				}
				// Stores the value in the Java `mode` field right away; nothing is buffered on the
				// managed side.
				set {
					const string __id = "mode.I";

					_members.InstanceFields.SetValue (__id, this, value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='de.halfbit.tinybus.impl']/class[@name='ObjectsMeta.SubscriberCallback']/field[@name='queue']"
			[Register ("queue")]
			public string? Queue {
				// Reads the Java `queue` string. `GetString` copies it into a managed string and
				// releases the local reference, and a null field gives null.
				get {
					const string __id = "queue.Ljava/lang/String;";
					var __v = _members.InstanceFields.GetObjectValue (__id, this);
					return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
				// Builds a Java string from `value`, stores it in the field, then deletes the
				// temporary local reference.
				set {
					const string __id = "queue.Ljava/lang/String;";
					IntPtr native_value = JNIEnv.NewString (value);
					try {
						_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			/// <summary>
			/// JNI class handle of `SubscriberCallback`, taken from its own `_members`; `new` hides
			/// the outer class's `class_ref`.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Returns the nested class's descriptor, so field IDs such as `mode.I` resolve against
			/// `SubscriberCallback` and not the outer class.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Used with `ThresholdType` to tell this exact wrapper type apart from a managed
			/// subclass.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='de.halfbit.tinybus.impl']/class[@name='ObjectsMeta.SubscriberCallback']/constructor[@name='ObjectsMeta.SubscriberCallback' and count(parameter)=2 and parameter[1][@type='java.lang.reflect.Method'] and parameter[2][@type='de.halfbit.tinybus.Subscribe']]"
			[Register (".ctor", "(Ljava/lang/reflect/Method;Lde/halfbit/tinybus/Subscribe;)V", "")]
			public unsafe SubscriberCallback (global::Java.Lang.Reflect.Method method, global::DE.Halfbit.Tinybus.ISubscribe ann) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A nonzero handle means a Java instance is already bound, so construction is
				// skipped.
				if (Handle != IntPtr.Zero)
					return;

				// The Java constructor takes a `Method` and a `Subscribe` object; the managed
				// parameter type for the second is `ISubscribe`.
				const string __id = "(Ljava/lang/reflect/Method;Lde/halfbit/tinybus/Subscribe;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((method == null) ? IntPtr.Zero : method.Handle);
				// The interface is cast to `Java.Lang.Object` to read its handle; null arguments
				// become null Java references.
				__args [1] = new JniArgumentValue ((ann == null) ? IntPtr.Zero : ((global::Java.Lang.Object) ann).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Finishes construction with the same signature and arguments used by
				// `StartCreateInstance`.
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			}

			/// <summary>
			/// Descriptor for the nested Java class, used for both its constructor and its fields.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("de/halfbit/tinybus/impl/ObjectsMeta$SubscriberCallback", typeof (SubscriberCallback));
		}
	}
}
