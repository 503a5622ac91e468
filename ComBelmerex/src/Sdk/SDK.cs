/*
 * Binds the Java class com/belmerex/sdk/SDK to a managed peer: _members resolves the Java class
 * and its methods, the runtime overrides report it, the constructor creates or adopts the Java
 * object, and HearingAidController calls the static Java getter.
 */
namespace Com.Belmerex.Sdk {
	[global::Android.Runtime.Register ("com/belmerex/sdk/SDK", DoNotGenerateAcw=true)]
	public class SDK : global::Java.Lang.Object {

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
			// A handle that is already set means the Java object exists and this peer is being
			// attached to it, so no second Java instance is made.
			if (Handle != global::System.IntPtr.Zero)
				return;

			var __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			// TransferLocalRef hands the new local reference to this peer before creation is
			// finished with the ()V constructor.
			SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		public static unsafe global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController HearingAidController {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk']/class[@name='SDK']/method[@name='getHearingAidController' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getHearingAidController", "()Lcom/belmerex/blegenericmodule/ble/IHearingAidController;", "GetGetHearingAidControllerHandler")]
			get {
				// Each read calls the static Java getter and wraps the returned local reference as
				// a managed IHearingAidController.
				return global::Java.Lang.Object.GetObject<global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController> (_members.StaticMethods.InvokeObjectMethod ("getHearingAidController.()Lcom/belmerex/blegenericmodule/ble/IHearingAidController;", null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/belmerex/sdk/SDK", typeof (SDK));
	}
}
