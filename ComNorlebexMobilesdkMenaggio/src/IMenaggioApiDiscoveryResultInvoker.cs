/*
 * Wraps a Java object implementing the SDK's DiscoveryResult interface so managed code can read
 * its device details, and lets Java read them from a managed implementation. Each property getter
 * resolves a JNI method ID on the instance's runtime class on first use, caches it in an instance
 * field, calls the Java getter and converts the result. Strings go through GetString, Integer and
 * HDSide values through GetObject, and int and bool values pass through directly. BinauralGroupId
 * is the only property with a setter. In the other direction, the static n_* methods map a Java
 * call onto the managed property and convert its value back to a JNI value.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Norlebex.Mobilesdk.Menaggio {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='SdkApi.DiscoveryResult']"
	[Register ("com/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult", DoNotGenerateAcw=true)]
	internal class IMenaggioApiDiscoveryResultInvoker : global::Java.Lang.Object, IMenaggioApiDiscoveryResult {
		/// <summary>
		/// Global reference to the runtime Java class of the wrapped object. Every property's
		/// method ID is looked up on it, so it must be set before any property is read.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Interface class handle from _members, used only by Validate to check incoming handles.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the runtime class captured in the constructor as this peer's Java class,
		/// alongside the managed type from _members.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public static IMenaggioApiDiscoveryResult GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IMenaggioApiDiscoveryResult> (handle, transfer);
		}

		/// <summary>
		/// Called in the base constructor argument, so a handle of the wrong Java type throws an
		/// InvalidCastException naming both types before the object is built.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.norlebex.mobilesdk.chiavenna.SdkApi.DiscoveryResult"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deletes only a reference that exists, then clears the field so a repeated Dispose
			// does not delete it again.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IMenaggioApiDiscoveryResultInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// Promotes the local class reference, valid only in the current JNI frame, to a global
			// one and frees the local one straight away.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getBinauralGroupId;
#pragma warning disable 0169
		/// <summary>
		/// The first call wraps n_GetBinauralGroupId in a JNI-callable delegate, and later calls
		/// return the cached one.
		/// </summary>
		static Delegate GetGetBinauralGroupIdHandler ()
		{
			if (cb_getBinauralGroupId == null)
				cb_getBinauralGroupId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBinauralGroupId);
			return cb_getBinauralGroupId;
		}

		/// <summary>
		/// Returns a local JNI reference to the Integer the managed getter produced, so the Java
		/// caller receives a Java object rather than a managed one.
		/// </summary>
		static IntPtr n_GetBinauralGroupId (IntPtr jnienv, IntPtr native__this)
		{
			IMenaggioApiDiscoveryResult __this = global::Java.Lang.Object.GetObject<IMenaggioApiDiscoveryResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.BinauralGroupId);
		}
#pragma warning restore 0169

		static Delegate cb_setBinauralGroupId_Ljava_lang_Integer_;
#pragma warning disable 0169
		static Delegate GetSetBinauralGroupId_Ljava_lang_Integer_Handler ()
		{
			if (cb_setBinauralGroupId_Ljava_lang_Integer_ == null)
				cb_setBinauralGroupId_Ljava_lang_Integer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetBinauralGroupId_Ljava_lang_Integer_);
			return cb_setBinauralGroupId_Ljava_lang_Integer_;
		}

		/// <summary>
		/// The incoming Integer is wrapped with DoNotTransfer because its reference belongs to the
		/// Java caller, and the wrapper is then assigned to the managed property.
		/// </summary>
		static void n_SetBinauralGroupId_Ljava_lang_Integer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_groupId)
		{
			IMenaggioApiDiscoveryResult __this = global::Java.Lang.Object.GetObject<IMenaggioApiDiscoveryResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Integer groupId = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (native_groupId, JniHandleOwnership.DoNotTransfer);
			__this.BinauralGroupId = groupId;
		}
#pragma warning restore 0169

		/// <summary>
		/// The getter and setter each cache their own method ID because they are separate Java
		/// methods with different signatures.
		/// </summary>
		IntPtr id_getBinauralGroupId;
		IntPtr id_setBinauralGroupId_Ljava_lang_Integer_;
		/// <summary>
		/// Typed as the boxed Java Integer to match the ()Ljava/lang/Integer; getter, so unlike an
		/// int it can carry null.
		/// </summary>
		public unsafe global::Java.Lang.Integer BinauralGroupId {
			get {
				if (id_getBinauralGroupId == IntPtr.Zero)
					id_getBinauralGroupId = JNIEnv.GetMethodID (class_ref, "getBinauralGroupId", "()Ljava/lang/Integer;");
				// TransferLocalRef hands the returned local reference to GetObject, which releases
				// it, so repeated reads do not accumulate local references.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getBinauralGroupId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_setBinauralGroupId_Ljava_lang_Integer_ == IntPtr.Zero)
					id_setBinauralGroupId_Ljava_lang_Integer_ = JNIEnv.GetMethodID (class_ref, "setBinauralGroupId", "(Ljava/lang/Integer;)V");
				// A single stack slot holds the new value for the one-argument setter call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setBinauralGroupId_Ljava_lang_Integer_, __args);
			}
		}

		static Delegate cb_getBluetoothName;
#pragma warning disable 0169
		static Delegate GetGetBluetoothNameHandler ()
		{
			if (cb_getBluetoothName == null)
				cb_getBluetoothName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBluetoothName);
			return cb_getBluetoothName;
		}

		/// <summary>
		/// NewString creates a Java string from the managed property value to return to the Java
		/// caller.
		/// </summary>
		static IntPtr n_GetBluetoothName (IntPtr jnienv, IntPtr native__this)
		{
			IMenaggioApiDiscoveryResult __this = global::Java.Lang.Object.GetObject<IMenaggioApiDiscoveryResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.BluetoothName);
		}
#pragma warning restore 0169

		IntPtr id_getBluetoothName;
		/// <summary>
		/// Only a getter exists here, so Java can read the name through this wrapper but nothing
		/// can set it.
		/// </summary>
		public unsafe string BluetoothName {
			get {
				if (id_getBluetoothName == IntPtr.Zero)
					id_getBluetoothName = JNIEnv.GetMethodID (class_ref, "getBluetoothName", "()Ljava/lang/String;");
				// GetString converts the Java string to a managed string and, with
				// TransferLocalRef, frees the local reference returned by CallObjectMethod.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getBluetoothName), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getContraSerialNumber;
#pragma warning disable 0169
		static Delegate GetGetContraSerialNumberHandler ()
		{
			if (cb_getContraSerialNumber == null)
				cb_getContraSerialNumber = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetContraSerialNumber);
			return cb_getContraSerialNumber;
		}

		static IntPtr n_GetContraSerialNumber (IntPtr jnienv, IntPtr native__this)
		{
			IMenaggioApiDiscoveryResult __this = global::Java.Lang.Object.GetObject<IMenaggioApiDiscoveryResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ContraSerialNumber);
		}
#pragma warning restore 0169

		IntPtr id_getContraSerialNumber;
		/// <summary>
		/// Uses the same lazy lookup and string conversion as BluetoothName, through
		/// getContraSerialNumber.
		/// </summary>
		public unsafe string ContraSerialNumber {
			get {
				if (id_getContraSerialNumber == IntPtr.Zero)
					id_getContraSerialNumber = JNIEnv.GetMethodID (class_ref, "getContraSerialNumber", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getContraSerialNumber), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getDeviceLabel;
#pragma warning disable 0169
		static Delegate GetGetDeviceLabelHandler ()
		{
			if (cb_getDeviceLabel == null)
				cb_getDeviceLabel = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDeviceLabel);
			return cb_getDeviceLabel;
		}

		static IntPtr n_GetDeviceLabel (IntPtr jnienv, IntPtr native__this)
		{
			IMenaggioApiDiscoveryResult __this = global::Java.Lang.Object.GetObject<IMenaggioApiDiscoveryResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.DeviceLabel);
		}
#pragma warning restore 0169

		IntPtr id_getDeviceLabel;
		public unsafe string DeviceLabel {
			get {
				if (id_getDeviceLabel == IntPtr.Zero)
					id_getDeviceLabel = JNIEnv.GetMethodID (class_ref, "getDeviceLabel", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getDeviceLabel), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getDeviceOptions;
#pragma warning disable 0169
		static Delegate GetGetDeviceOptionsHandler ()
		{
			if (cb_getDeviceOptions == null)
				cb_getDeviceOptions = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDeviceOptions);
			return cb_getDeviceOptions;
		}

		/// <summary>
		/// Primitive results pass straight through, because an int needs no reference handling in
		/// either direction.
		/// </summary>
		static int n_GetDeviceOptions (IntPtr jnienv, IntPtr native__this)
		{
			IMenaggioApiDiscoveryResult __this = global::Java.Lang.Object.GetObject<IMenaggioApiDiscoveryResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DeviceOptions;
		}
#pragma warning restore 0169

		IntPtr id_getDeviceOptions;
		public unsafe int DeviceOptions {
			get {
				if (id_getDeviceOptions == IntPtr.Zero)
					id_getDeviceOptions = JNIEnv.GetMethodID (class_ref, "getDeviceOptions", "()I");
				return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getDeviceOptions);
			}
		}

		static Delegate cb_hasContra;
#pragma warning disable 0169
		static Delegate GetHasContraHandler ()
		{
			if (cb_hasContra == null)
				cb_hasContra = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_HasContra);
			return cb_hasContra;
		}

		/// <summary>
		/// The managed bool goes back to Java as a JNI boolean with no reference to manage.
		/// </summary>
		static bool n_HasContra (IntPtr jnienv, IntPtr native__this)
		{
			IMenaggioApiDiscoveryResult __this = global::Java.Lang.Object.GetObject<IMenaggioApiDiscoveryResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HasContra;
		}
#pragma warning restore 0169

		IntPtr id_hasContra;
		/// <summary>
		/// ()Z is the JNI signature of a no-argument method returning boolean. The Java name is
		/// hasContra, without the get prefix the other properties use.
		/// </summary>
		public unsafe bool HasContra {
			get {
				if (id_hasContra == IntPtr.Zero)
					id_hasContra = JNIEnv.GetMethodID (class_ref, "hasContra", "()Z");
				return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_hasContra);
			}
		}

		static Delegate cb_getMainBrand;
#pragma warning disable 0169
		static Delegate GetGetMainBrandHandler ()
		{
			if (cb_getMainBrand == null)
				cb_getMainBrand = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMainBrand);
			return cb_getMainBrand;
		}

		static int n_GetMainBrand (IntPtr jnienv, IntPtr native__this)
		{
			IMenaggioApiDiscoveryResult __this = global::Java.Lang.Object.GetObject<IMenaggioApiDiscoveryResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MainBrand;
		}
#pragma warning restore 0169

		IntPtr id_getMainBrand;
		/// <summary>
		/// Read with CallIntMethod; the value is returned as is, with no range check or mapping.
		/// </summary>
		public unsafe int MainBrand {
			get {
				if (id_getMainBrand == IntPtr.Zero)
					id_getMainBrand = JNIEnv.GetMethodID (class_ref, "getMainBrand", "()I");
				return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getMainBrand);
			}
		}

		static Delegate cb_getPrivateLabel;
#pragma warning disable 0169
		static Delegate GetGetPrivateLabelHandler ()
		{
			if (cb_getPrivateLabel == null)
				cb_getPrivateLabel = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetPrivateLabel);
			return cb_getPrivateLabel;
		}

		static int n_GetPrivateLabel (IntPtr jnienv, IntPtr native__this)
		{
			IMenaggioApiDiscoveryResult __this = global::Java.Lang.Object.GetObject<IMenaggioApiDiscoveryResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.PrivateLabel;
		}
#pragma warning restore 0169

		IntPtr id_getPrivateLabel;
		/// <summary>
		/// Returned as a raw int, the same way as MainBrand.
		/// </summary>
		public unsafe int PrivateLabel {
			get {
				if (id_getPrivateLabel == IntPtr.Zero)
					id_getPrivateLabel = JNIEnv.GetMethodID (class_ref, "getPrivateLabel", "()I");
				return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getPrivateLabel);
			}
		}

		static Delegate cb_getProductId;
#pragma warning disable 0169
		static Delegate GetGetProductIdHandler ()
		{
			if (cb_getProductId == null)
				cb_getProductId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetProductId);
			return cb_getProductId;
		}

		static IntPtr n_GetProductId (IntPtr jnienv, IntPtr native__this)
		{
			IMenaggioApiDiscoveryResult __this = global::Java.Lang.Object.GetObject<IMenaggioApiDiscoveryResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ProductId);
		}
#pragma warning restore 0169

		IntPtr id_getProductId;
		/// <summary>
		/// Uses the same lookup and string conversion as the other string properties, through
		/// getProductId.
		/// </summary>
		public unsafe string ProductId {
			get {
				if (id_getProductId == IntPtr.Zero)
					id_getProductId = JNIEnv.GetMethodID (class_ref, "getProductId", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getProductId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getSerialNumber;
#pragma warning disable 0169
		static Delegate GetGetSerialNumberHandler ()
		{
			if (cb_getSerialNumber == null)
				cb_getSerialNumber = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSerialNumber);
			return cb_getSerialNumber;
		}

		static IntPtr n_GetSerialNumber (IntPtr jnienv, IntPtr native__this)
		{
			IMenaggioApiDiscoveryResult __this = global::Java.Lang.Object.GetObject<IMenaggioApiDiscoveryResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.SerialNumber);
		}
#pragma warning restore 0169

		IntPtr id_getSerialNumber;
		/// <summary>
		/// Reads getSerialNumber and converts the Java string, releasing the local reference.
		/// </summary>
		public unsafe string SerialNumber {
			get {
				if (id_getSerialNumber == IntPtr.Zero)
					id_getSerialNumber = JNIEnv.GetMethodID (class_ref, "getSerialNumber", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getSerialNumber), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getSide;
#pragma warning disable 0169
		static Delegate GetGetSideHandler ()
		{
			if (cb_getSide == null)
				cb_getSide = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSide);
			return cb_getSide;
		}

		/// <summary>
		/// Returns a local JNI reference to the HDSide object produced by the managed property.
		/// </summary>
		static IntPtr n_GetSide (IntPtr jnienv, IntPtr native__this)
		{
			IMenaggioApiDiscoveryResult __this = global::Java.Lang.Object.GetObject<IMenaggioApiDiscoveryResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Side);
		}
#pragma warning restore 0169

		IntPtr id_getSide;
		/// <summary>
		/// Wraps the returned Java HDSide object as its managed binding type through GetObject,
		/// taking over the local reference as BinauralGroupId does.
		/// </summary>
		public unsafe global::Com.Norlebex.Mobilesdk.Menaggio.HDSide Side {
			get {
				if (id_getSide == IntPtr.Zero)
					id_getSide = JNIEnv.GetMethodID (class_ref, "getSide", "()Lcom/norlebex/mobilesdk/chiavenna/HDSide;");
				return global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.HDSide> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getSide), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Static peer description binding the JNI interface name to this type; java_class_ref,
		/// JniPeerMembers and ThresholdType all read from it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new JniPeerMembers ("com/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult", typeof (IMenaggioApiDiscoveryResultInvoker));
	}
}
