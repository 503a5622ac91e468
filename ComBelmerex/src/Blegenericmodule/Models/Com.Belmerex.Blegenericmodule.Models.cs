/*
 * Exposes three Java enums and a Java volume-range class to managed code as thin JNI wrappers that
 * keep no managed state of their own. Every member forwards to the Java class or object through
 * its type's static _members table, addressing fields and methods by name plus JNI type signature.
 * Enum constants are read from Java static fields on each access, and ValueOf and Values call the
 * Java static methods of the same names. VolumeRange reads and writes its int fields directly in
 * the Java object, builds Java instances in a start-then-finish step, and routes findValidVolume
 * both from managed code into Java and back.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Belmerex.Blegenericmodule.Models {
	/// <java-name>
	/// com/belmerex/blegenericmodule/models/StreamingAudioSourceMainType
	/// </java-name>
	[global::Android.Runtime.Register ("com/belmerex/blegenericmodule/models/StreamingAudioSourceMainType", DoNotGenerateAcw=true)]
	public sealed class StreamingAudioSourceMainType : global::Java.Lang.Enum {


		/// <summary>
		/// Each constant getter reads the Java static field again on every access, so nothing is
		/// cached on the managed side and each call costs a JNI field read. The Register name has
		/// to match the Java constant's name, because the binding is made by that name.
		/// </summary>
		[global::Android.Runtime.Register ("CLASSIC_BLUETOOTH")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceMainType ClassicBluetooth {
			get {
				// The field id joins the Java field name and its JNI type signature with a dot.
				// GetObjectValue returns a local reference, and TransferLocalRef hands it to
				// GetObject, which takes it over and releases it once the wrapper holds its own
				// reference.
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceMainType> (_members.StaticFields.GetObjectValue ("CLASSIC_BLUETOOTH.Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceMainType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}


		[global::Android.Runtime.Register ("STANDARD_HI")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceMainType StandardHi {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceMainType> (_members.StaticFields.GetObjectValue ("STANDARD_HI.Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceMainType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}


		[global::Android.Runtime.Register ("TV")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceMainType Tv {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceMainType> (_members.StaticFields.GetObjectValue ("TV.Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceMainType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}


		[global::Android.Runtime.Register ("UNUSED")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceMainType Unused {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceMainType> (_members.StaticFields.GetObjectValue ("UNUSED.Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceMainType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}


		[global::Android.Runtime.Register ("WIRELESS_MIC")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceMainType WirelessMic {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceMainType> (_members.StaticFields.GetObjectValue ("WIRELESS_MIC.Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceMainType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Raw JNI class handle resolved by _members. It is internal, so only code in this assembly
		/// can read it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// The base Java.Lang.Object sends its field and method lookups through this override, so
		/// every binding on an instance shares the one static _members table for this Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the base binding which Java class and managed type
		/// this wrapper is declared for. The runtime compares an instance's actual type against
		/// them to tell this class apart from managed subclasses.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Here the value is always StreamingAudioSourceMainType, because the class is sealed and
		/// no subclass can exist.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java constant. The runtime calls this when it turns a JNI handle into
		/// a managed object, and transfer says whether the wrapper takes over the reference it is
		/// given. The constructor is internal and the class is sealed, so managed code cannot
		/// create new constants.
		/// </summary>
		internal StreamingAudioSourceMainType (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Returns the constant whose Java name equals p0, as Java's Enum.valueOf does. An unknown
		/// name makes the Java method throw IllegalArgumentException, which reaches the caller as a
		/// Java exception.
		/// </summary>
		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceMainType;", "")]
		public static unsafe global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceMainType ValueOf (string p0)
		{
			// p0 first has to become a Java string, and this method owns the local reference
			// created here.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				// The single argument goes into a stack-allocated JNI argument array. The array
				// lives only until the method returns, which is long enough for the synchronous
				// call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceMainType> (_members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceMainType;", __args).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// This runs even when valueOf throws, so the temporary Java string's local
				// reference is released on every path and failing calls do not pile up references
				// in the current JNI frame.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		[global::Android.Runtime.Register ("values", "()[Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceMainType;", "")]
		public static unsafe global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceMainType[] Values ()
		{
			// Calls the Java static values(), which returns a fresh array of all constants in
			// declaration order, then copies it into a managed array of this wrapper type.
			// TransferLocalRef lets GetArray release the Java array's local reference once the
			// copy is made.
			return (global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceMainType[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceMainType;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceMainType));
		}

		/// <summary>
		/// This is the single source of JNI lookups for the class, keyed by its JNI class name,
		/// which must match the Java class for any member above to resolve. It is the only static
		/// field with an initializer, so it is set before any static member can read it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/belmerex/blegenericmodule/models/StreamingAudioSourceMainType", typeof (StreamingAudioSourceMainType));
	}

	/// <java-name>
	/// com/belmerex/blegenericmodule/models/StreamingState
	/// </java-name>
	[global::Android.Runtime.Register ("com/belmerex/blegenericmodule/models/StreamingState", DoNotGenerateAcw=true)]
	public sealed class StreamingState : global::Java.Lang.Enum {


		/// <summary>
		/// StreamingState uses the same pattern as StreamingAudioSourceMainType. Every getter
		/// re-reads the named Java static field and wraps it, so the Register name and the field id
		/// must both match the Java constant.
		/// </summary>
		[global::Android.Runtime.Register ("APPLE_STREAMING")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingState AppleStreaming {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingState> (_members.StaticFields.GetObjectValue ("APPLE_STREAMING.Lcom/belmerex/blegenericmodule/models/StreamingState;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}


		[global::Android.Runtime.Register ("IDLE")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingState Idle {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingState> (_members.StaticFields.GetObjectValue ("IDLE.Lcom/belmerex/blegenericmodule/models/StreamingState;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}


		[global::Android.Runtime.Register ("SEARCHING")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingState Searching {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingState> (_members.StaticFields.GetObjectValue ("SEARCHING.Lcom/belmerex/blegenericmodule/models/StreamingState;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}


		[global::Android.Runtime.Register ("STREAMING")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingState Streaming {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingState> (_members.StaticFields.GetObjectValue ("STREAMING.Lcom/belmerex/blegenericmodule/models/StreamingState;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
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
		/// Internal wrapping constructor. Because the class is sealed, the only instances are
		/// wrappers around the Java constants.
		/// </summary>
		internal StreamingState (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/belmerex/blegenericmodule/models/StreamingState;", "")]
		public static unsafe global::Com.Belmerex.Blegenericmodule.Models.StreamingState ValueOf (string p0)
		{
			// Follows the same valueOf round trip as above: it makes a Java string, passes it as
			// the one argument, and wraps the returned constant.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingState> (_members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/belmerex/blegenericmodule/models/StreamingState;", __args).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees the temporary Java string whether or not valueOf succeeded.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		[global::Android.Runtime.Register ("values", "()[Lcom/belmerex/blegenericmodule/models/StreamingState;", "")]
		public static unsafe global::Com.Belmerex.Blegenericmodule.Models.StreamingState[] Values ()
		{
			// GetArray is given the element type, so it builds a StreamingState array that the
			// cast can accept.
			return (global::Com.Belmerex.Blegenericmodule.Models.StreamingState[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/belmerex/blegenericmodule/models/StreamingState;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (Com.Belmerex.Blegenericmodule.Models.StreamingState));
		}

		/// <summary>
		/// Every StreamingState member above resolves its field or method id through this table.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/belmerex/blegenericmodule/models/StreamingState", typeof (StreamingState));
	}

	/// <java-name>
	/// com/belmerex/blegenericmodule/models/StreamingAudioSourceSubType
	/// </java-name>
	[global::Android.Runtime.Register ("com/belmerex/blegenericmodule/models/StreamingAudioSourceSubType", DoNotGenerateAcw=true)]
	public sealed class StreamingAudioSourceSubType : global::Java.Lang.Enum {


		/// <summary>
		/// Thirteen constants follow, and each one is read from the Java static field of the same
		/// name on every access.
		/// </summary>
		[global::Android.Runtime.Register ("A2DP")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType A2dp {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType> (_members.StaticFields.GetObjectValue ("A2DP.Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceSubType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}


		[global::Android.Runtime.Register ("DAI")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType Dai {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType> (_members.StaticFields.GetObjectValue ("DAI.Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceSubType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}


		[global::Android.Runtime.Register ("HEADSET_WIDEBAND")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType HeadsetWideband {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType> (_members.StaticFields.GetObjectValue ("HEADSET_WIDEBAND.Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceSubType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}


		[global::Android.Runtime.Register ("JACK")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType Jack {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType> (_members.StaticFields.GetObjectValue ("JACK.Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceSubType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}


		[global::Android.Runtime.Register ("RESERVED")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType Reserved {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType> (_members.StaticFields.GetObjectValue ("RESERVED.Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceSubType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}


		[global::Android.Runtime.Register ("TV_MONO")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType TvMono {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType> (_members.StaticFields.GetObjectValue ("TV_MONO.Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceSubType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}


		[global::Android.Runtime.Register ("TV_STEREO")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType TvStereo {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType> (_members.StaticFields.GetObjectValue ("TV_STEREO.Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceSubType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}


		[global::Android.Runtime.Register ("TV_SURROUND")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType TvSurround {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType> (_members.StaticFields.GetObjectValue ("TV_SURROUND.Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceSubType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}


		/// <summary>
		/// The managed name drops the underscore, but lookup uses the Java name T_COIL in both the
		/// Register attribute and the field id. The managed spelling can therefore change without
		/// breaking the binding, while the Java name cannot.
		/// </summary>
		[global::Android.Runtime.Register ("T_COIL")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType TCoil {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType> (_members.StaticFields.GetObjectValue ("T_COIL.Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceSubType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}


		[global::Android.Runtime.Register ("UNUSED")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType Unused {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType> (_members.StaticFields.GetObjectValue ("UNUSED.Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceSubType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}


		/// <summary>
		/// WIRELESS_MIC also exists in StreamingAudioSourceMainType, but the two are constants of
		/// separate Java enum classes. Converting from one to the other has to go by name, for
		/// example by passing the other constant's Name() to ValueOf.
		/// </summary>
		[global::Android.Runtime.Register ("WIRELESS_MIC")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType WirelessMic {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType> (_members.StaticFields.GetObjectValue ("WIRELESS_MIC.Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceSubType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}


		[global::Android.Runtime.Register ("WIRELESS_MIC_PARTNER")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType WirelessMicPartner {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType> (_members.StaticFields.GetObjectValue ("WIRELESS_MIC_PARTNER.Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceSubType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}


		[global::Android.Runtime.Register ("WIRELESS_MIC_TABLE")]
		public static global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType WirelessMicTable {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType> (_members.StaticFields.GetObjectValue ("WIRELESS_MIC_TABLE.Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceSubType;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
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
		/// Internal wrapping constructor used only by the runtime when a Java constant of this enum
		/// reaches managed code.
		/// </summary>
		internal StreamingAudioSourceSubType (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceSubType;", "")]
		public static unsafe global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType ValueOf (string p0)
		{
			// The Java string made here is released in the finally block below, including when
			// valueOf throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType> (_members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceSubType;", __args).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		[global::Android.Runtime.Register ("values", "()[Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceSubType;", "")]
		public static unsafe global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType[] Values ()
		{
			// Returns all thirteen constants as managed wrappers, copied from the array that the
			// Java values() creates.
			return (global::Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/belmerex/blegenericmodule/models/StreamingAudioSourceSubType;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (Com.Belmerex.Blegenericmodule.Models.StreamingAudioSourceSubType));
		}

		/// <summary>
		/// Lookup table for StreamingAudioSourceSubType, bound by its JNI class name and separate
		/// from the tables of the other two enums.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/belmerex/blegenericmodule/models/StreamingAudioSourceSubType", typeof (StreamingAudioSourceSubType));
	}

	/// <java-name>
	/// com/belmerex/blegenericmodule/models/VolumeRange
	/// </java-name>
	[global::Android.Runtime.Register ("com/belmerex/blegenericmodule/models/VolumeRange", DoNotGenerateAcw=true)]
	public class VolumeRange : global::Java.Lang.Object {
		/// <java-name>
		/// maximumVolume
		/// </java-name>
		[global::Android.Runtime.Register ("maximumVolume")]
		public int MaximumVolume {
			// Reads the Java int field directly. The id is the field name plus I, the JNI
			// signature for int, and the access goes straight to the field without calling any
			// Java method.
			get {
				const string __id = "maximumVolume.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			// Writes the value straight into the Java field. This wrapper does no range check, so
			// nothing here enforces a relation between this field and the other two.
			set {
				const string __id = "maximumVolume.I";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		/// <java-name>
		/// minimumVolume
		/// </java-name>
		[global::Android.Runtime.Register ("minimumVolume")]
		public int MinimumVolume {
			// Uses the same direct field access as MaximumVolume, here for minimumVolume.
			get {
				const string __id = "minimumVolume.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "minimumVolume.I";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		/// <java-name>
		/// span
		/// </java-name>
		[global::Android.Runtime.Register ("span")]
		public int Span {
			// span is a separate stored field and is not computed from the other two in this
			// wrapper. Setting MinimumVolume or MaximumVolume here does not update it.
			get {
				const string __id = "span.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "span.I";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Unlike the enums, VolumeRange is not sealed, so an instance's actual type can differ
		/// from this value. The base binding uses that difference when it chooses how to call into
		/// Java.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Protected so that managed subclasses can also wrap existing Java objects. The runtime
		/// uses it when a Java VolumeRange handle shows up in managed code.
		/// </summary>
		protected VolumeRange (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.belmerex.blegenericmodule.models']/class[@name='VolumeRange']/constructor[@name='VolumeRange' and count(parameter)=1 and parameter[1][@type='com.belmerex.blegenericmodule.models.VolumeRange']]"
		[global::Android.Runtime.Register (".ctor", "(Lcom/belmerex/blegenericmodule/models/VolumeRange;)V", "")]
		public unsafe VolumeRange (global::Com.Belmerex.Blegenericmodule.Models.VolumeRange p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Lcom/belmerex/blegenericmodule/models/VolumeRange;)V";

			// Handle is already set when Java created the object first and is now activating this
			// managed peer. Returning at that point avoids creating a second Java object.
			if (Handle != IntPtr.Zero)
				return;

			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null p0 is not rejected here; it is passed to Java as a null reference.
			__args [0] = new JniArgumentValue (((object) p0 == null) ? IntPtr.Zero : p0.Handle);
			// Passing GetType() rather than typeof(VolumeRange) lets a managed subclass get its
			// own Java class. Creation is split into start and finish steps so the new Java object
			// can be bound to this peer before its Java constructor runs.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
			// The wrapper takes ownership of the returned local reference. This binding has to
			// happen before FinishCreateInstance, which needs this object to carry the handle.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.belmerex.blegenericmodule.models']/class[@name='VolumeRange']/constructor[@name='VolumeRange' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register (".ctor", "(II)V", "")]
		public unsafe VolumeRange (int p0, int p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The JNI signature (II)V selects the Java constructor that takes two ints, and p0 and
			// p1 are passed through in the same order.
			const string __id = "(II)V";

			if (Handle != IntPtr.Zero)
				return;

			// The ints go into the argument array by value, so unlike the copy constructor there
			// is no reference to check for null.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (p0);
			__args [1] = new JniArgumentValue (p1);
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}

		/// <summary>
		/// Cached delegate for calls of findValidVolume from Java into managed code. It is created
		/// on the first request and then reused.
		/// </summary>
		static Delegate cb_findValidVolume_I;
#pragma warning disable 0169
		static Delegate GetFindValidVolume_IHandler ()
		{
			// JNINativeWrapper.CreateDelegate wraps n_FindValidVolume_I so that managed exceptions
			// are handled at the JNI boundary instead of unwinding through Java frames.
			if (cb_findValidVolume_I == null)
				cb_findValidVolume_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_FindValidVolume_I);
			return cb_findValidVolume_I;
		}

		/// <summary>
		/// Entry point from Java: jnienv and native__this come from JNI, and p0 is the Java int
		/// argument.
		/// </summary>
		static int n_FindValidVolume_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			// DoNotTransfer is used because the reference belongs to the calling JNI frame. The
			// lookup finds the managed peer for that Java object without taking the reference
			// over.
			global::Com.Belmerex.Blegenericmodule.Models.VolumeRange __this = global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Models.VolumeRange> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// This is a virtual call, so a managed override runs, and its int result goes straight
			// back to the Java caller.
			return __this.FindValidVolume (p0);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("findValidVolume", "(I)I", "GetFindValidVolume_IHandler")]
		public virtual unsafe int FindValidVolume (int p0)
		{
			const string __id = "findValidVolume.(I)I";

			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			// InvokeVirtualInt32Method compares the instance's type with the declaring type. For a
			// plain VolumeRange it dispatches virtually in Java, and for a managed subclass it
			// calls the Java implementation non-virtually, so base.FindValidVolume from an
			// override does not loop back through n_FindValidVolume_I.
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Resolves the Java class by its JNI name and maps it to VolumeRange. The field accessors,
		/// both constructors and findValidVolume all look up their ids here.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/belmerex/blegenericmodule/models/VolumeRange", typeof (VolumeRange));
	}
}
