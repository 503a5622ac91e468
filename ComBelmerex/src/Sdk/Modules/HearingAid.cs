/*
 * Wraps a Java hearing aid object so managed code can create it and read or change its descriptive
 * properties through JNI. The constructor builds the Java instance from six arguments and binds
 * its handle to this managed peer. Each property accessor resolves a Java method from its
 * name-and-signature string through the static _members table, calls it on that instance and turns
 * the returned reference into a managed string or wrapper. The static n_* methods work in the
 * other direction. When Java calls one of these methods, the runtime obtains a delegate from the
 * matching Get*Handler; that delegate finds the managed peer and calls its virtual property, so a
 * managed override answers the call. Each handler builds its delegate on first use and keeps it in
 * a static cb_* field.
 */
using System;
using Android.OS;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Com.Belmerex.Sdk.Modules {
    [global::Android.Runtime.Register ("com/belmerex/sdk/modules/HearingAid", DoNotGenerateAcw=true)]
    public class HearingAid : global::Java.Lang.Object {
        /// <summary>
        /// Per-type lookup table keyed by the JNI class name. Every method and constructor below
        /// resolves its ID through it, so this string must match the Java class exactly.
        /// </summary>
        internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/belmerex/sdk/modules/HearingAid", typeof (HearingAid));

        /// <summary>
        /// Raw JNI class handle, read from the peer type cached in _members.
        /// </summary>
        internal static IntPtr class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType let the runtime tell whether an instance is exactly
        /// this binding type or a managed subclass of it. The virtual invokers use that to choose
        /// between a direct Java call and normal virtual dispatch.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java reference. With TransferLocalRef the peer takes over the local
        /// reference; with DoNotTransfer the caller keeps it. The runtime uses this constructor
        /// when it builds a managed peer for a Java object it receives.
        /// </summary>
        protected HearingAid (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        [global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lcom/belmerex/sdk/modules/HearingAidSide;Ljava/lang/String;)V", "")]
        public unsafe HearingAid (string p0, string p1, string p2, string p3, global::Com.Belmerex.Sdk.Modules.HearingAidSide p4, string p5) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // The JNI signature lists the parameters in declared order: four strings, the side
            // object, then one more string. It must agree with both the Java constructor and the
            // order of __args.
            const string __id = "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lcom/belmerex/sdk/modules/HearingAidSide;Ljava/lang/String;)V";

            // A non-zero Handle means a Java object is already attached to this peer, for example
            // when Java created it. Returning here stops a second Java object from being created
            // and bound.
            if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
                return;

            // Each managed string becomes a new JNI local reference, which the finally block below
            // frees. A null string gives IntPtr.Zero, which Java receives as null.
            IntPtr native_p0 = Android.Runtime.JNIEnv.NewString (p0);
            IntPtr native_p1 = Android.Runtime.JNIEnv.NewString (p1);
            IntPtr native_p2 = Android.Runtime.JNIEnv.NewString (p2);
            IntPtr native_p3 = Android.Runtime.JNIEnv.NewString (p3);
            IntPtr native_p5 = Android.Runtime.JNIEnv.NewString (p5);
            try {
                // Stack buffer with one slot per constructor parameter, valid only during this
                // call.
                JniArgumentValue* __args = stackalloc JniArgumentValue [6];
                __args [0] = new JniArgumentValue (native_p0);
                __args [1] = new JniArgumentValue (native_p1);
                __args [2] = new JniArgumentValue (native_p2);
                __args [3] = new JniArgumentValue (native_p3);
                // p4 is already a Java peer, so its existing handle is passed as a borrowed
                // reference and is not deleted later. A null p4 reaches Java as null.
                __args [4] = new JniArgumentValue (p4 == null ? IntPtr.Zero : ((global::Java.Lang.Object)p4).Handle);
                __args [5] = new JniArgumentValue (native_p5);
                // The runtime type is passed so that a managed subclass is instantiated as its own
                // Java counterpart rather than as the plain Java class.
                var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
                // The peer takes ownership of the new object's local reference. The handle must be
                // set before FinishCreateInstance so the Java constructor runs against this peer.
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance (__id, this, __args);
            } finally {
                // Runs even if creation throws, so the five string references never leak; p4's
                // handle belongs to its own peer and is left alone.
                Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
                Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
                Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
                Android.Runtime.JNIEnv.DeleteLocalRef (native_p3);
                Android.Runtime.JNIEnv.DeleteLocalRef (native_p5);
            }
        }

        /// <summary>
        /// Virtual, so a subclass may override it; Java calls to getFirmwareVersion reach that
        /// override through GetGetFirmwareVersionHandler.
        /// </summary>
        public virtual unsafe string FirmwareVersion {
            [global::Android.Runtime.Register ("getFirmwareVersion", "()Ljava/lang/String;", "GetGetFirmwareVersionHandler")]
            get {
                const string __id = "getFirmwareVersion.()Ljava/lang/String;";
                // Null arguments because the Java getter takes none. The call returns a local
                // reference to the Java string.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // Converts the string and releases the local reference in one step; a Java null
                // gives a managed null.
                return Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            [global::Android.Runtime.Register ("setFirmwareVersion", "(Ljava/lang/String;)V", "GetSetFirmwareVersion_Ljava_lang_String_Handler")]
            set {
                const string __id = "setFirmwareVersion.(Ljava/lang/String;)V";
                // The value is copied into a new Java string whose local reference is deleted in
                // finally after the call, whether or not the call succeeds.
                IntPtr native_value = Android.Runtime.JNIEnv.NewString (value);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// Read-only here: only the Java getter is bound.
        /// </summary>
        public virtual unsafe string Model {
            [global::Android.Runtime.Register ("getModel", "()Ljava/lang/String;", "GetGetModelHandler")]
            get {
                const string __id = "getModel.()Ljava/lang/String;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Same get and set pattern as FirmwareVersion, bound to getName and setName.
        /// </summary>
        public virtual unsafe string Name {
            [global::Android.Runtime.Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler")]
            get {
                const string __id = "getName.()Ljava/lang/String;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            [global::Android.Runtime.Register ("setName", "(Ljava/lang/String;)V", "GetSetName_Ljava_lang_String_Handler")]
            set {
                const string __id = "setName.(Ljava/lang/String;)V";
                IntPtr native_value = Android.Runtime.JNIEnv.NewString (value);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// Read-only; only getSerialNumber is bound.
        /// </summary>
        public virtual unsafe string SerialNumber {
            [global::Android.Runtime.Register ("getSerialNumber", "()Ljava/lang/String;", "GetGetSerialNumberHandler")]
            get {
                const string __id = "getSerialNumber.()Ljava/lang/String;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public virtual unsafe HearingAidSide Side {
            [global::Android.Runtime.Register ("getSide", "()Lcom/belmerex/sdk/modules/HearingAidSide;", "GetGetSideHandler")]
            get {
                const string __id = "getSide.()Lcom/belmerex/sdk/modules/HearingAidSide;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // Maps the returned reference to the managed HearingAidSide peer and releases the
                // local reference; Java null gives null.
                return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.HearingAidSide> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public virtual unsafe string SoftwareVersion {
            [global::Android.Runtime.Register ("getSoftwareVersion", "()Ljava/lang/String;", "GetGetSoftwareVersionHandler")]
            get {
                const string __id = "getSoftwareVersion.()Ljava/lang/String;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            [global::Android.Runtime.Register ("setSoftwareVersion", "(Ljava/lang/String;)V", "GetSetSoftwareVersion_Ljava_lang_String_Handler")]
            set {
                const string __id = "setSoftwareVersion.(Ljava/lang/String;)V";
                IntPtr native_value = Android.Runtime.JNIEnv.NewString (value);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// Exchanges a FeatureSupport object rather than a string, so no string conversion is
        /// involved in either direction.
        /// </summary>
        public virtual unsafe FeatureSupport UptimeSinceLastFittingSupport {
            [global::Android.Runtime.Register ("getUptimeSinceLastFittingSupport", "()Lcom/belmerex/sdk/modules/FeatureSupport;", "GetGetUptimeSinceLastFittingSupportHandler")]
            get {
                const string __id = "getUptimeSinceLastFittingSupport.()Lcom/belmerex/sdk/modules/FeatureSupport;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.FeatureSupport> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            [global::Android.Runtime.Register ("setUptimeSinceLastFittingSupport", "(Lcom/belmerex/sdk/modules/FeatureSupport;)V", "GetSetUptimeSinceLastFittingSupport_Lcom_belmerex_sdk_modules_FeatureSupport_Handler")]
            set {
                const string __id = "setUptimeSinceLastFittingSupport.(Lcom/belmerex/sdk/modules/FeatureSupport;)V";
                // No try/finally is needed because no new local reference is created: the value's
                // own handle is borrowed, and null is sent as Java null.
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object)value).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            }
        }

        /// <summary>
        /// Cached callback delegate; it stays null until GetGetFirmwareVersionHandler first runs.
        /// </summary>
        static Delegate cb_getFirmwareVersion;

        /// <summary>
        /// Entry point for Java calls to getFirmwareVersion. It finds the managed peer without
        /// taking ownership of native__this, which the JNI caller keeps. It reads the virtual
        /// property, so an override runs, and returns a new local reference to the result string
        /// for Java to receive.
        /// </summary>
        static IntPtr n_GetFirmwareVersion (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.HearingAid> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return Android.Runtime.JNIEnv.NewString (__this.FirmwareVersion);
        }

        /// <summary>
        /// Builds the wrapped delegate on first request and returns the cached one afterwards. The
        /// wrapper adds the runtime's exception handling for calls coming from native code.
        /// </summary>
        static Delegate GetGetFirmwareVersionHandler ()
        {
            if (cb_getFirmwareVersion == null)
                cb_getFirmwareVersion = Android.Runtime.JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFirmwareVersion);
            return cb_getFirmwareVersion;
        }

        static Delegate cb_setFirmwareVersion_Ljava_lang_String_;
        /// <summary>
        /// The argument is read with DoNotTransfer because the JNI caller owns native_p0; a Java
        /// null arrives as a null p0 and is passed to the setter as is.
        /// </summary>
        static void n_SetFirmwareVersion_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.HearingAid> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            string? p0 = Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
            __this.FirmwareVersion = p0;
        }

        static Delegate GetSetFirmwareVersion_Ljava_lang_String_Handler ()
        {
            if (cb_setFirmwareVersion_Ljava_lang_String_ == null)
                cb_setFirmwareVersion_Ljava_lang_String_ = Android.Runtime.JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetFirmwareVersion_Ljava_lang_String_);
            return cb_setFirmwareVersion_Ljava_lang_String_;
        }

        static Delegate cb_getModel;

        /// <summary>
        /// Same lookup-and-return steps as n_GetFirmwareVersion, reading Model.
        /// </summary>
        static IntPtr n_GetModel (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.HearingAid> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return Android.Runtime.JNIEnv.NewString (__this.Model);
        }

        static Delegate GetGetModelHandler ()
        {
            if (cb_getModel == null)
                cb_getModel = Android.Runtime.JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetModel);
            return cb_getModel;
        }

        static Delegate cb_getName;

        /// <summary>
        /// Returns Name as a new local reference for the Java caller.
        /// </summary>
        static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.HearingAid> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return Android.Runtime.JNIEnv.NewString (__this.Name);
        }

        static Delegate GetGetNameHandler ()
        {
            if (cb_getName == null)
                cb_getName = Android.Runtime.JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetName);
            return cb_getName;
        }

        static Delegate cb_setName_Ljava_lang_String_;

        /// <summary>
        /// Forwards a Java setName call to the virtual Name setter without freeing the caller's
        /// string reference.
        /// </summary>
        static void n_SetName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.HearingAid> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            string? p0 = Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
            __this.Name = p0;
        }

        static Delegate GetSetName_Ljava_lang_String_Handler ()
        {
            if (cb_setName_Ljava_lang_String_ == null)
                cb_setName_Ljava_lang_String_ = Android.Runtime.JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetName_Ljava_lang_String_);
            return cb_setName_Ljava_lang_String_;
        }

        static Delegate cb_getSerialNumber;

        /// <summary>
        /// Returns SerialNumber as a new local reference for the Java caller.
        /// </summary>
        static IntPtr n_GetSerialNumber (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.HearingAid> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return Android.Runtime.JNIEnv.NewString (__this.SerialNumber);
        }

        static Delegate GetGetSerialNumberHandler ()
        {
            if (cb_getSerialNumber == null)
                cb_getSerialNumber = Android.Runtime.JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSerialNumber);
            return cb_getSerialNumber;
        }

        static Delegate cb_getSide;

        /// <summary>
        /// ToLocalJniHandle returns a new local reference to the side object's Java instance, or
        /// zero for a null side.
        /// </summary>
        static IntPtr n_GetSide (IntPtr jnienv, IntPtr native__this) {
            var __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.HearingAid>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.ToLocalJniHandle(__this.Side);
        }

        static Delegate GetGetSideHandler()
        {
            if (cb_getSide == null)
                cb_getSide = Android.Runtime.JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetSide);
            return cb_getSide;
        }

        static Delegate cb_getSoftwareVersion;

        /// <summary>
        /// Returns SoftwareVersion as a new local reference for the Java caller.
        /// </summary>
        static IntPtr n_GetSoftwareVersion (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.HearingAid> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return Android.Runtime.JNIEnv.NewString (__this.SoftwareVersion);
        }

        static Delegate GetGetSoftwareVersionHandler ()
        {
            if (cb_getSoftwareVersion == null)
                cb_getSoftwareVersion = Android.Runtime.JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSoftwareVersion);
            return cb_getSoftwareVersion;
        }

        static Delegate cb_setSoftwareVersion_Ljava_lang_String_;

        /// <summary>
        /// Forwards a Java setSoftwareVersion call to the virtual setter; the caller keeps its
        /// reference to native_p0.
        /// </summary>
        static void n_SetSoftwareVersion_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.HearingAid> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            string? p0 = Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
            __this.SoftwareVersion = p0;
        }

        static Delegate GetSetSoftwareVersion_Ljava_lang_String_Handler ()
        {
            if (cb_setSoftwareVersion_Ljava_lang_String_ == null)
                cb_setSoftwareVersion_Ljava_lang_String_ = Android.Runtime.JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSoftwareVersion_Ljava_lang_String_);
            return cb_setSoftwareVersion_Ljava_lang_String_;
        }

        static Delegate cb_getUptimeSinceLastFittingSupport;

        /// <summary>
        /// Returns a new local reference to the FeatureSupport value's Java object, or zero if it
        /// is null.
        /// </summary>
        static IntPtr n_GetUptimeSinceLastFittingSupport (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.HearingAid> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.ToLocalJniHandle (__this.UptimeSinceLastFittingSupport);
        }

        static Delegate GetGetUptimeSinceLastFittingSupportHandler ()
        {
            if (cb_getUptimeSinceLastFittingSupport == null)
                cb_getUptimeSinceLastFittingSupport = Android.Runtime.JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetUptimeSinceLastFittingSupport);
            return cb_getUptimeSinceLastFittingSupport;
        }

        static Delegate cb_setUptimeSinceLastFittingSupport_Lcom_belmerex_sdk_modules_FeatureSupport_;

        /// <summary>
        /// Both handles are borrowed from the JNI caller. A zero native_p0 gives a null p0, which
        /// the setter then passes back to Java as null.
        /// </summary>
        static void n_SetUptimeSinceLastFittingSupport_Lcom_belmerex_sdk_modules_FeatureSupport_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.HearingAid> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var p0 = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.FeatureSupport> (native_p0, JniHandleOwnership.DoNotTransfer)!;
            __this.UptimeSinceLastFittingSupport = p0;
        }

        static Delegate GetSetUptimeSinceLastFittingSupport_Lcom_belmerex_sdk_modules_FeatureSupport_Handler ()
        {
            if (cb_setUptimeSinceLastFittingSupport_Lcom_belmerex_sdk_modules_FeatureSupport_ == null)
                cb_setUptimeSinceLastFittingSupport_Lcom_belmerex_sdk_modules_FeatureSupport_ = Android.Runtime.JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetUptimeSinceLastFittingSupport_Lcom_belmerex_sdk_modules_FeatureSupport_);
            return cb_setUptimeSinceLastFittingSupport_Lcom_belmerex_sdk_modules_FeatureSupport_;
        }
    }
}
