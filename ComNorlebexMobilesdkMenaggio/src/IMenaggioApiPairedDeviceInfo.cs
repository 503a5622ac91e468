/*
 * Wraps a Java object implementing the paired-device-info interface, so managed code can reach its
 * data through JNI calls on the wrapped handle. It can read the object's string identifiers and
 * names, its int fields and its side, and can read or write its binaural group id. The constructor
 * checks the handle's type and keeps a global reference to the object's runtime class. Each
 * accessor resolves and caches its own method ID against that class on first use. The static n_
 * methods carry calls the other way, from Java into a managed implementation, and turn managed
 * results back into JNI values: new Java strings, local references or plain ints.
 */
using System;
using Android.Runtime;

namespace Com.Norlebex.Mobilesdk.Menaggio {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='SdkApi.PairedDeviceInfo']"
	[global::Android.Runtime.Register ("com/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo", DoNotGenerateAcw=true)]
	internal class IMenaggioApiPairedDeviceInfoInvoker : global::Java.Lang.Object, global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo {
		/// <summary>
		/// Binds the nested Java interface name to this invoker; Validate checks handles against
		/// the class handle that java_class_ref reads from this table.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("com/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo", typeof (IMenaggioApiPairedDeviceInfoInvoker));
		/// <summary>
		/// Global reference to the wrapped object's real class. It is created in the constructor
		/// and freed in Dispose, and every GetMethodID call below uses it.
		/// </summary>
		private IntPtr class_ref;
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		/// <summary>
		/// These overrides give the base Java.Lang.Object the shared member table, the object's
		/// class reference and the managed peer type.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
		/// <summary>
		/// Gets or creates the managed peer for handle as this interface; transfer states who owns
		/// the handle afterwards.
		/// </summary>
		public static global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (handle, transfer);
		}
		/// <summary>
		/// Evaluated before the base constructor stores the handle. An object that does not
		/// implement the interface fails here with InvalidCastException, and the message names its
		/// actual Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.norlebex.mobilesdk.chiavenna.SdkApi.PairedDeviceInfo"));
			return handle;
		}

		/// <summary>
		/// The zero check and the reset after the delete together ensure the global class reference
		/// is deleted only once, even if Dispose runs again.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// The class arrives as a local reference, valid only in this JNI frame. It is copied to a
		/// global reference so it outlives the frame, then the local reference is deleted so it
		/// does not occupy a slot in the local reference table.
		/// </summary>
		public IMenaggioApiPairedDeviceInfoInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (Handle);
			this.class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getBinauralGroupId;
#pragma warning disable 0169
		/// <summary>
		/// Builds the Java-invocable delegate for n_GetBinauralGroupId only on the first request
		/// and returns the cached one afterwards. Every Get...Handler method in this class follows
		/// the same pattern with its own static field.
		/// </summary>
		static Delegate GetGetBinauralGroupIdHandler ()
		{
			if (cb_getBinauralGroupId == null)
				cb_getBinauralGroupId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBinauralGroupId);
			return cb_getBinauralGroupId;
		}

		/// <summary>
		/// Java calling into a managed implementation. The peer is found without taking the handle,
		/// and its Integer result goes back to Java as a local JNI reference made by
		/// ToLocalJniHandle.
		/// </summary>
		static IntPtr n_GetBinauralGroupId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.BinauralGroupId);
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
		/// The incoming Integer handle stays owned by Java (DoNotTransfer). Its managed peer, or
		/// null for a null handle, is assigned to the managed property.
		/// </summary>
		static void n_SetBinauralGroupId_Ljava_lang_Integer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_groupId)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Integer p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (native_groupId, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.BinauralGroupId = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Getter and setter cache separate method IDs. Each is resolved lazily against class_ref,
		/// and zero means it has not been looked up yet.
		/// </summary>
		IntPtr id_getBinauralGroupId;
		IntPtr id_setBinauralGroupId_Ljava_lang_Integer_;
		/// <summary>
		/// The boxed Integer type lets null cross in both directions: the getter wraps whatever
		/// Java returns, and the setter sends IntPtr.Zero for null.
		/// </summary>
		public unsafe global::Java.Lang.Integer BinauralGroupId {
			get {
				if (id_getBinauralGroupId == IntPtr.Zero)
					id_getBinauralGroupId = JNIEnv.GetMethodID (class_ref, "getBinauralGroupId", "()Ljava/lang/Integer;");
				// CallObjectMethod yields a local reference. TransferLocalRef hands it to
				// GetObject, so this getter does not delete it itself.
				return global::Java.Lang.Object.GetObject<Java.Lang.Integer> (JNIEnv.CallObjectMethod (Handle, id_getBinauralGroupId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (id_setBinauralGroupId_Ljava_lang_Integer_ == IntPtr.Zero)
					id_setBinauralGroupId_Ljava_lang_Integer_ = JNIEnv.GetMethodID (class_ref, "setBinauralGroupId", "(Ljava/lang/Integer;)V");
				// One stack-allocated JValue carries the single argument required by the signature
				// (Ljava/lang/Integer;)V.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				JNIEnv.CallVoidMethod (Handle, id_setBinauralGroupId_Ljava_lang_Integer_, __args);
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
		/// NewString builds a new Java string from the managed value and returns its reference to
		/// the Java caller. The other string-returning n_ methods do the same.
		/// </summary>
		static IntPtr n_GetBluetoothName (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.BluetoothName);
		}
#pragma warning restore 0169

		IntPtr id_getBluetoothName;
		/// <summary>
		/// Read-only: only the getter is bound, with signature ()Ljava/lang/String; meaning no
		/// arguments and a String result.
		/// </summary>
		public unsafe string BluetoothName {
			get {
				if (id_getBluetoothName == IntPtr.Zero)
					id_getBluetoothName = JNIEnv.GetMethodID (class_ref, "getBluetoothName", "()Ljava/lang/String;");
				// GetString converts the returned Java string into a managed string. Through
				// TransferLocalRef it also takes over the local reference that CallObjectMethod
				// produced.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getBluetoothName), JniHandleOwnership.TransferLocalRef);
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
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ContraSerialNumber);
		}
#pragma warning restore 0169

		IntPtr id_getContraSerialNumber;
		/// <summary>
		/// Same string path as BluetoothName, with its own lazily cached method ID.
		/// </summary>
		public unsafe string ContraSerialNumber {
			get {
				if (id_getContraSerialNumber == IntPtr.Zero)
					id_getContraSerialNumber = JNIEnv.GetMethodID (class_ref, "getContraSerialNumber", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getContraSerialNumber), JniHandleOwnership.TransferLocalRef);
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
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.DeviceLabel);
		}
#pragma warning restore 0169

		IntPtr id_getDeviceLabel;
		/// <summary>
		/// Same string path again, read through getDeviceLabel on the wrapped object.
		/// </summary>
		public unsafe string DeviceLabel {
			get {
				if (id_getDeviceLabel == IntPtr.Zero)
					id_getDeviceLabel = JNIEnv.GetMethodID (class_ref, "getDeviceLabel", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getDeviceLabel), JniHandleOwnership.TransferLocalRef);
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
		/// An int needs no peer lookup or reference conversion on return; the managed value is
		/// handed straight back to Java.
		/// </summary>
		static int n_GetDeviceOptions (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.DeviceOptions;
		}
#pragma warning restore 0169

		IntPtr id_getDeviceOptions;
		public unsafe int DeviceOptions {
			get {
				if (id_getDeviceOptions == IntPtr.Zero)
					id_getDeviceOptions = JNIEnv.GetMethodID (class_ref, "getDeviceOptions", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getDeviceOptions);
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
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.MainBrand;
		}
#pragma warning restore 0169

		IntPtr id_getMainBrand;
		/// <summary>
		/// Same primitive path as DeviceOptions: one cached ID and a CallIntMethod whose value is
		/// returned unchanged.
		/// </summary>
		public unsafe int MainBrand {
			get {
				if (id_getMainBrand == IntPtr.Zero)
					id_getMainBrand = JNIEnv.GetMethodID (class_ref, "getMainBrand", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getMainBrand);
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
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.PrivateLabel;
		}
#pragma warning restore 0169

		IntPtr id_getPrivateLabel;
		/// <summary>
		/// Another int accessor; the getPrivateLabel result is returned unchanged.
		/// </summary>
		public unsafe int PrivateLabel {
			get {
				if (id_getPrivateLabel == IntPtr.Zero)
					id_getPrivateLabel = JNIEnv.GetMethodID (class_ref, "getPrivateLabel", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getPrivateLabel);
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
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ProductId);
		}
#pragma warning restore 0169

		IntPtr id_getProductId;
		/// <summary>
		/// String accessor resolved through getProductId; a Java result is turned into a managed
		/// string by GetString.
		/// </summary>
		public unsafe string ProductId {
			get {
				if (id_getProductId == IntPtr.Zero)
					id_getProductId = JNIEnv.GetMethodID (class_ref, "getProductId", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getProductId), JniHandleOwnership.TransferLocalRef);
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
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.SerialNumber);
		}
#pragma warning restore 0169

		IntPtr id_getSerialNumber;
		/// <summary>
		/// String accessor resolved through getSerialNumber, cached per instance like the rest.
		/// </summary>
		public unsafe string SerialNumber {
			get {
				if (id_getSerialNumber == IntPtr.Zero)
					id_getSerialNumber = JNIEnv.GetMethodID (class_ref, "getSerialNumber", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getSerialNumber), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getSerializedPairedDeviceHandle;
#pragma warning disable 0169
		static Delegate GetGetSerializedPairedDeviceHandleHandler ()
		{
			if (cb_getSerializedPairedDeviceHandle == null)
				cb_getSerializedPairedDeviceHandle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSerializedPairedDeviceHandle);
			return cb_getSerializedPairedDeviceHandle;
		}

		static IntPtr n_GetSerializedPairedDeviceHandle (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.SerializedPairedDeviceHandle);
		}
#pragma warning restore 0169

		IntPtr id_getSerializedPairedDeviceHandle;
		/// <summary>
		/// The handle comes back as a plain Java string; this wrapper passes it through without
		/// parsing or checking its contents.
		/// </summary>
		public unsafe string SerializedPairedDeviceHandle {
			get {
				if (id_getSerializedPairedDeviceHandle == IntPtr.Zero)
					id_getSerializedPairedDeviceHandle = JNIEnv.GetMethodID (class_ref, "getSerializedPairedDeviceHandle", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getSerializedPairedDeviceHandle), JniHandleOwnership.TransferLocalRef);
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

		static IntPtr n_GetSide (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo __this = global::Java.Lang.Object.GetObject<global::Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The managed HDSide peer is returned to Java as a local reference through
			// ToLocalJniHandle.
			return JNIEnv.ToLocalJniHandle (__this.Side);
		}
#pragma warning restore 0169

		IntPtr id_getSide;
		public unsafe global::Com.Norlebex.Mobilesdk.Menaggio.HDSide Side {
			get {
				if (id_getSide == IntPtr.Zero)
					id_getSide = JNIEnv.GetMethodID (class_ref, "getSide", "()Lcom/norlebex/mobilesdk/chiavenna/HDSide;");
				// The signature names the HDSide Java class. The result is wrapped as a managed
				// HDSide peer that takes over the local reference.
				return global::Java.Lang.Object.GetObject<Com.Norlebex.Mobilesdk.Menaggio.HDSide> (JNIEnv.CallObjectMethod (Handle, id_getSide), JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
