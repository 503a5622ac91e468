/*
 * Exposes the static entry points of the Java class Norlebex: a factory for the SDK API object,
 * helpers for hearing-device sides and sorting, and the binding's version string. Each JNI-backed
 * call selects the Java method by a "name.signature" key in the peer member table. It passes
 * managed arguments as JNI handles, with null as a null reference, and wraps the returned local
 * reference in a managed object that takes ownership of it. ApiVersion is computed in managed code
 * from the assembly's attributes and makes no JNI call.
 */
using Android.OS;
using System;
using Java.Lang;
using System.Reflection;
using Android.Runtime;
using Android.Content;
using Android.Util;
using Java.Interop;
using static Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl;

namespace Com.Norlebex.Mobilesdk.Menaggio
{
	[Register("com/norlebex/mobilesdk/chiavenna/Norlebex", DoNotGenerateAcw = true)]
	public class Norlebex : global::Java.Lang.Object
	{
		/// <summary>
		/// Peer member table for the Java class; class_ref, ThresholdClass and the static calls
		/// below all resolve through it.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers("com/norlebex/mobilesdk/chiavenna/Norlebex", typeof(Norlebex));

		internal static IntPtr class_ref
		{
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers
		{
			get { return _members; }
		}

		protected override IntPtr ThresholdClass
		{
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType
		{
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Lets the runtime wrap an existing Java instance; transfer decides whether the wrapper
		/// takes over the reference.
		/// </summary>
		protected Norlebex(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		/// <summary>
		/// <para> Constructor for Norlebex class</para>
		/// </summary>
		[Register(".ctor", "()V", "")]
		public unsafe Norlebex() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{

			// If a handle is already attached, the Java object exists and no second one is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			// The Java object is created in two calls around SetHandle. SetHandle takes over the
			// returned local reference so this wrapper owns it.
			JniObjectReference reference = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
			SetHandle(reference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance("()V", this, null);
		}

		/// <summary>
		/// <para> Returns the complementary (right, if left is given; left, if right is given) HDSide</para>
		/// </summary>
		/// <returns>The contra side.</returns>
		/// <param name="side"><para> </para></param>
		[Register("getContraSide", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)Lcom/norlebex/mobilesdk/chiavenna/HDSide;", "")]
		public unsafe static HDSide GetContraSide(HDSide side)
		{
			// The key joins the Java method name and its JNI signature to select the static method
			// in the peer member table.
			const string __id = "getContraSide.(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)Lcom/norlebex/mobilesdk/chiavenna/HDSide;";
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				__args[0] = new JniArgumentValue((side == null) ? IntPtr.Zero : ((Java.Lang.Object)side).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod(__id, __args);
				// TransferLocalRef hands the returned local reference to the managed HDSide
				// wrapper.
				return Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.HDSide>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			finally
			{
			}
		}

		/// <summary>
		/// <para> Returns the SdkApi-implementation injected with a device whitelist</para>
		/// </summary>
		/// <returns>The sdk api.</returns>
		/// <param name="context"> <para> </para></param>
		/// <param name="handler"> <para> </para></param>
		public static IMenaggioApi GetSdkApi(global::Android.Content.Context context, global::Android.OS.Handler handler)
		{
			// The public factory always passes true for the whitelist flag of the internal
			// getSdkApi call.
			return GetSdkApiInternal(context, handler, new Java.Lang.Boolean(true));
		}

		/// <summary>
		/// <para>SdkApi factory function.</para>
		/// </summary>
		/// <param name="context"><para>SDK context. Possible to use application context or service context.</para></param>
		/// <returns>SdkApi instance</returns>
		[Register("getSdkApi", "(Landroid/content/Context;Landroid/os/Handler;Ljava/lang/Boolean;)Lcom/norlebex/mobilesdk/chiavenna/SdkApi;", "")]
		internal unsafe static IMenaggioApi GetSdkApiInternal(global::Android.Content.Context context, global::Android.OS.Handler handler, global::Java.Lang.Boolean useWhiteList)
		{
			const string __id = "getSdkApi.(Landroid/content/Context;Landroid/os/Handler;Ljava/lang/Boolean;)Lcom/norlebex/mobilesdk/chiavenna/SdkApi;";
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[3];
				__args[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((Java.Lang.Object)context).Handle);
				__args[1] = new JniArgumentValue((handler == null) ? IntPtr.Zero : ((Java.Lang.Object)handler).Handle);
				// The flag is a java.lang.Boolean object rather than a primitive, so a null flag
				// reaches Java as a null reference.
				__args[2] = new JniArgumentValue((useWhiteList == null) ? IntPtr.Zero : ((Java.Lang.Object)useWhiteList).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod(__id, __args);
				return Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApi>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			finally
			{
			}
		}

		/// <summary>
		/// <para> Sorts the given devices according to their side Left first, Right second.</para>
		/// </summary>
		/// <returns>a Pair(leftDevice, rightDevice)</returns>
		/// <param name="devices"><para> devices left and right in a unknown order (S|M|S, B|T|D)</para></param>
		[Register("sortDevicesLeftRight", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;)Landroid/util/Pair;", "")]
		public unsafe static global::Android.Util.Pair SortDevicesLeftRight(IMenaggioApiPairedDeviceInfo a, IMenaggioApiPairedDeviceInfo b)
		{
			const string __id = "sortDevicesLeftRight.(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;)Landroid/util/Pair;";
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[2];
				__args[0] = new JniArgumentValue(a == null ? IntPtr.Zero : ((Java.Lang.Object)a).Handle);
				__args[1] = new JniArgumentValue(b == null ? IntPtr.Zero : ((Java.Lang.Object)b).Handle);
				// The sorting happens on the Java side; this wrapper only passes both device infos
				// and wraps the android.util.Pair that comes back.
				var __rm = _members.StaticMethods.InvokeObjectMethod(__id, __args);
				return Java.Lang.Object.GetObject<global::Android.Util.Pair>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			finally
			{
			}
		}

		/// <summary>
		/// <para> Version of the Norlebex Api.</para>
		/// </summary>
		public static string ApiVersion
		{
			get
			{
				// Reads the informational version attribute of the assembly that contains
				// Norlebex.
				var attribute = Attribute.GetCustomAttribute(typeof(Com.Norlebex.Mobilesdk.Menaggio.Norlebex).Assembly,
														   typeof(AssemblyInformationalVersionAttribute)
															) as AssemblyInformationalVersionAttribute;

				// Falls back to "0.0.0" when the assembly carries no such attribute.
				return attribute != null ? attribute.InformationalVersion : "0.0.0";
			}
		}
	}
}
