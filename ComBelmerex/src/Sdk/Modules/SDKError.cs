/*
 * Wraps a Java runtime exception that carries an error code and a message, so managed code can
 * create one, catch it as a Java.Lang.RuntimeException and read its code. The constructor creates
 * the Java exception from the code and the text. GetErrorCode reads the code back through JNI. The
 * n_GetErrorCode callback sends Java calls of getErrorCode to the virtual managed method, so a
 * managed override is used.
 */
using System;
using Android.OS;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Com.Belmerex.Sdk.Modules {
    [global::Android.Runtime.Register ("com/belmerex/sdk/modules/SDKError", DoNotGenerateAcw=true)]
    public partial class SDKError : global::Java.Lang.RuntimeException {
        internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/belmerex/sdk/modules/SDKError", typeof (SDKError));

        internal static IntPtr class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        protected SDKError (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        [global::Android.Runtime.Register (".ctor", "(Lcom/belmerex/sdk/modules/SDKError$ErrorCode;Ljava/lang/String;)V", "")]
        public unsafe SDKError (global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode p0, string p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string __id = "(Lcom/belmerex/sdk/modules/SDKError$ErrorCode;Ljava/lang/String;)V";

            // Skips creation when a Java object is already bound to this peer.
            if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
                return;

            IntPtr native_p1 = Android.Runtime.JNIEnv.NewString (p1);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                // The code's existing handle is borrowed, not copied; a null code reaches Java as
                // null. Only the message string gets a new local reference.
                __args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
                __args [1] = new JniArgumentValue (native_p1);
                var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance (__id, this, __args);
            } finally {
                Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
            }
        }

        static Delegate cb_getErrorCode;

        static IntPtr n_GetErrorCode (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<Com.Belmerex.Sdk.Modules.SDKError> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Calls the virtual GetErrorCode, so an override answers, and returns a new local
            // reference to the code, or zero if it is null.
            return JNIEnv.ToLocalJniHandle (__this.GetErrorCode ());
        }

        static Delegate GetGetErrorCodeHandler ()
        {
            if (cb_getErrorCode == null)
                cb_getErrorCode = Android.Runtime.JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetErrorCode);
            return cb_getErrorCode;
        }

        [global::Android.Runtime.Register ("getErrorCode", "()Lcom/belmerex/sdk/modules/SDKError$ErrorCode;", "GetGetErrorCodeHandler")]
        public virtual unsafe global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode GetErrorCode ()
        {
            const string __id = "getErrorCode.()Lcom/belmerex/sdk/modules/SDKError$ErrorCode;";
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
            // Maps the returned reference to the shared ErrorCode peer for that constant and
            // releases the local reference.
            return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }
    }
}
