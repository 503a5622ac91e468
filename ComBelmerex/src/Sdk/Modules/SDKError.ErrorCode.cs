/*
 * Exposes the constants of a nested Java enum as static properties of a managed wrapper, along
 * with that enum's valueOf and values methods. Each property reads one static field of the Java
 * enum by name and type through _members, then maps the returned reference to a managed ErrorCode
 * peer. ValueOf and Values call the enum's static methods the same way. Java enum constants are
 * single objects, so repeated reads of one property refer to the same Java instance. Instances can
 * be obtained only by wrapping references that come from Java.
 */
using System;
using Android.OS;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Com.Belmerex.Sdk.Modules {
    public partial class SDKError {
        /// <summary>
        /// The '$' separates the outer class from the nested class in JNI naming, so this binds
        /// SDKError's inner ErrorCode enum.
        /// </summary>
        [global::Android.Runtime.Register ("com/belmerex/sdk/modules/SDKError$ErrorCode", DoNotGenerateAcw=true)]
        public sealed class ErrorCode : global::Java.Lang.Enum {
            [global::Android.Runtime.Register ("BLUETOOTH_ERROR")]
            public static global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode BluetoothError {
                get {
                    const string __id = "BLUETOOTH_ERROR.Lcom/belmerex/sdk/modules/SDKError$ErrorCode;";
                    // The field ID string joins the constant's name with the field's type
                    // signature; both must match the Java enum. The read returns a local
                    // reference.
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    // Reuses or creates the managed peer for the constant and releases the local
                    // reference.
                    return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// Same field read as BluetoothError; only the field name inside __id differs, and the
            /// same holds for each constant below.
            /// </summary>
            [global::Android.Runtime.Register ("BLUETOOTH_NOT_AVAILABLE")]
            public static global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode BluetoothNotAvailable {
                get {
                    const string __id = "BLUETOOTH_NOT_AVAILABLE.Lcom/belmerex/sdk/modules/SDKError$ErrorCode;";
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            [global::Android.Runtime.Register ("DEVICE_NOT_SUPPORTED")]
            public static global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode DeviceNotSupported {
                get {
                    const string __id = "DEVICE_NOT_SUPPORTED.Lcom/belmerex/sdk/modules/SDKError$ErrorCode;";
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            [global::Android.Runtime.Register ("HEARING_AIDS_OUT_OF_SYNC")]
            public static global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode HearingAidsOutOfSync {
                get {
                    const string __id = "HEARING_AIDS_OUT_OF_SYNC.Lcom/belmerex/sdk/modules/SDKError$ErrorCode;";
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            [global::Android.Runtime.Register ("INVALID_ARGUMENT")]
            public static global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode InvalidArgument {
                get {
                    const string __id = "INVALID_ARGUMENT.Lcom/belmerex/sdk/modules/SDKError$ErrorCode;";
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            [global::Android.Runtime.Register ("INVALID_STATE")]
            public static global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode InvalidState {
                get {
                    const string __id = "INVALID_STATE.Lcom/belmerex/sdk/modules/SDKError$ErrorCode;";
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            [global::Android.Runtime.Register ("NO_LICENSE")]
            public static global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode NoLicense {
                get {
                    const string __id = "NO_LICENSE.Lcom/belmerex/sdk/modules/SDKError$ErrorCode;";
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            [global::Android.Runtime.Register ("OPERATION_NOT_SUPPORTED")]
            public static global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode OperationNotSupported {
                get {
                    const string __id = "OPERATION_NOT_SUPPORTED.Lcom/belmerex/sdk/modules/SDKError$ErrorCode;";
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            [global::Android.Runtime.Register ("PAIRING_ERROR")]
            public static global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode PairingError {
                get {
                    const string __id = "PAIRING_ERROR.Lcom/belmerex/sdk/modules/SDKError$ErrorCode;";
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            [global::Android.Runtime.Register ("SDK_NOT_ACTIVATED")]
            public static global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode SdkNotActivated {
                get {
                    const string __id = "SDK_NOT_ACTIVATED.Lcom/belmerex/sdk/modules/SDKError$ErrorCode;";
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// Read the same way as the other constants.
            /// </summary>
            [global::Android.Runtime.Register ("UNKNOWN_ERROR")]
            public static global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode UnknownError {
                get {
                    const string __id = "UNKNOWN_ERROR.Lcom/belmerex/sdk/modules/SDKError$ErrorCode;";
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// 'new' hides the members inherited from Java.Lang.Enum, so lookups made from this
            /// type resolve against the ErrorCode class and not against java.lang.Enum.
            /// </summary>
            internal static new readonly JniPeerMembers _members = new XAPeerMembers ("com/belmerex/sdk/modules/SDKError$ErrorCode", typeof (ErrorCode));

            internal static new IntPtr class_ref {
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

            /// <summary>
            /// Internal, so managed code cannot make new constants; peers are created only for
            /// references returned from Java.
            /// </summary>
            internal ErrorCode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
            {
            }

            /// <summary>
            /// The name must match a constant exactly, including case. The Java valueOf throws for
            /// an unknown name or for null, and that exception reaches the caller.
            /// </summary>
            [global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/belmerex/sdk/modules/SDKError$ErrorCode;", "")]
            public static unsafe global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode ValueOf (string? p0)
            {
                // A null p0 becomes a zero handle, which Java receives as null.
                IntPtr native_p0 = Android.Runtime.JNIEnv.NewString (p0);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_p0);
                    var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/belmerex/sdk/modules/SDKError$ErrorCode;", __args);
                    return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                    Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
                }
            }

            /// <summary>
            /// The Java values method returns a new array in declaration order on each call.
            /// </summary>
            [global::Android.Runtime.Register ("values", "()[Lcom/belmerex/sdk/modules/SDKError$ErrorCode;", "")]
            public static unsafe global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode[]? Values ()
            {
                const string __id = "values.()[Lcom/belmerex/sdk/modules/SDKError$ErrorCode;";
                var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
                // GetArray turns each element into an ErrorCode peer and releases the array's
                // local reference.
                return (global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode[]?) Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Belmerex.Sdk.Modules.SDKError.ErrorCode));
            }
        }
    }
}
