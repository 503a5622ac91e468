/*
 * Declares managed interfaces that mirror Java SDK types. Each is tied by a Register attribute to
 * a Java type name and to JNI method signatures, so calls can cross between .NET and Java.
 * IMenaggioApi is the entry point. StartDiscovery hands discovery results to an
 * IMenaggioApiDiscoveryCallback, and PairedDevices returns paired device infos.
 * CreateRemoteControl takes a listener and a left and right paired device and returns an
 * IRemoteControl. That control reads and changes state, mostly side by side through HDSide.
 * IMenaggioApiPairingCallback alone carries no Register, so it is plain managed code with no Java
 * counterpart.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Norlebex.Mobilesdk.Menaggio
{
    /// <summary>
    /// The first argument is the JNI path of the Java type, which differs in name from this C#
    /// interface. The last argument names the invoker type the runtime uses to wrap a Java object
    /// when one is returned as this interface.
    /// </summary>
    [Register("com/norlebex/mobilesdk/chiavenna/SdkApi", "", "Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInvoker")]
    public interface IMenaggioApi : IJavaObject, IDisposable
    {
        /// <summary>
        /// Each get crosses JNI to isDiscoveryRunning. The signature ()Z means the method takes no
        /// arguments and returns a boolean.
        /// </summary>
        bool IsDiscoveryRunning
        {
            [Register("isDiscoveryRunning", "()Z", "GetIsDiscoveryRunningHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInvoker, MenaggioBinding-Android")]
            get;
        }

        /// <summary>
        /// Read-only, like IsDiscoveryRunning. On this interface, only AbortPairing acts on a
        /// pairing in progress.
        /// </summary>
        bool IsPairingInProcess
        {
            [Register("isPairingInProcess", "()Z", "GetIsPairingInProcessHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInvoker, MenaggioBinding-Android")]
            get;
        }

        /// <summary>
        /// The Java method returns a java.util.List, which is surfaced as an IList. Each element is
        /// a Java object seen through IMenaggioApiPairedDeviceInfo.
        /// </summary>
        IList<IMenaggioApiPairedDeviceInfo> PairedDevices
        {
            [Register("getPairedDevices", "()Ljava/util/List;", "GetGetPairedDevicesHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInvoker, MenaggioBinding-Android")]
            get;
        }

        /// <summary>
        /// Returns void across JNI, so the call itself reports nothing back. IsPairingInProcess is
        /// the shown way to read the pairing state.
        /// </summary>
        [Register("abortPairing", "()V", "GetAbortPairingHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInvoker, MenaggioBinding-Android")]
        void AbortPairing();

        /// <summary>
        /// Argument order follows the JNI signature: the listener first, then two PairedDeviceInfo
        /// values, named leftDevice and rightDevice here. Passing them in the other order hands the
        /// Java method the devices in swapped positions.
        /// </summary>
        [Register("createRemoteControl", "(Lcom/norlebex/mobilesdk/chiavenna/RemoteControl$Listener;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;)Lcom/norlebex/mobilesdk/chiavenna/RemoteControl;", "GetCreateRemoteControl_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Listener_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Handler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInvoker, MenaggioBinding-Android")]
        IRemoteControl CreateRemoteControl(IRemoteControlListener listener, IMenaggioApiPairedDeviceInfo leftDevice, IMenaggioApiPairedDeviceInfo rightDevice);

        /// <summary>
        /// Two overloads share the Java name isBinauralSystem, and their JNI signatures tell them
        /// apart. This one takes two DiscoveryResult objects, the next takes two PairedDeviceInfo
        /// objects, and C# overload resolution chooses by argument type.
        /// </summary>
        [Register("isBinauralSystem", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult;)Z", "GetIsBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Handler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInvoker, MenaggioBinding-Android")]
        bool IsBinauralSystem(IMenaggioApiDiscoveryResult resultA, IMenaggioApiDiscoveryResult resultB);

        [Register("isBinauralSystem", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;)Z", "GetIsBinauralSystem_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Handler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInvoker, MenaggioBinding-Android")]
        bool IsBinauralSystem(IMenaggioApiPairedDeviceInfo deviceA, IMenaggioApiPairedDeviceInfo deviceB);

        /// <summary>
        /// RemoveAllPairings and RemovePairing both return void. PairedDevices is the shown way to
        /// read the paired list after either call.
        /// </summary>
        [Register("removeAllPairings", "()V", "GetRemoveAllPairingsHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInvoker, MenaggioBinding-Android")]
        void RemoveAllPairings();

        /// <summary>
        /// Takes one PairedDeviceInfo, the same type that PairedDevices returns, so an element from
        /// that list can be passed here.
        /// </summary>
        [Register("removePairing", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;)V", "GetRemovePairing_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Handler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInvoker, MenaggioBinding-Android")]
        void RemovePairing(IMenaggioApiPairedDeviceInfo deviceInfo);

        /// <summary>
        /// The parameter type extends IJavaObject, so the callback must be an object with a Java
        /// peer. LambdaFuncImpl derives from Java.Lang.Object and implements this interface, so it
        /// fits here.
        /// </summary>
        [Register("startDiscovery", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryCallback;)V", "GetStartDiscovery_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryCallback_Handler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInvoker, MenaggioBinding-Android")]
        void StartDiscovery(IMenaggioApiDiscoveryCallback callback);

        /// <summary>
        /// Takes no callback. It stops the discovery that StartDiscovery began, using the Java
        /// stopDiscovery method.
        /// </summary>
        [Register("stopDiscovery", "()V", "GetStopDiscoveryHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInvoker, MenaggioBinding-Android")]
        void StopDiscovery();
    }

    /// <summary>
    /// Each method receives one DiscoveryResult and returns void. The handler named in each
    /// Register string is what lets Java call into a managed implementation of this interface.
    /// </summary>
    [Register("com/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryCallback", "", "Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryCallbackInvoker")]
    public interface IMenaggioApiDiscoveryCallback : IJavaObject, IDisposable
    {
        [Register("onDeviceButtonPressed", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult;)V", "GetOnDeviceButtonPressed_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Handler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryCallbackInvoker, MenaggioBinding-Android")]
        void OnDeviceButtonPressed(IMenaggioApiDiscoveryResult result);

        /// <summary>
        /// LambdaFuncImpl can suppress this event with its static flag. Such an implementation then
        /// forwards none of the disappearances that Java reports.
        /// </summary>
        [Register("onDeviceDisappeared", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult;)V", "GetOnDeviceDisappeared_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Handler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryCallbackInvoker, MenaggioBinding-Android")]
        void OnDeviceDisappeared(IMenaggioApiDiscoveryResult result);

        [Register("onDeviceDiscovered", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult;)V", "GetOnDeviceDiscovered_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_DiscoveryResult_Handler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryCallbackInvoker, MenaggioBinding-Android")]
        void OnDeviceDiscovered(IMenaggioApiDiscoveryResult result);
    }

    /// <summary>
    /// Wraps the Java DiscoveryResult handed to discovery callbacks. BinauralGroupId is the only
    /// member here with a setter; every other member is a getter.
    /// </summary>
    [Register("com/norlebex/mobilesdk/chiavenna/SdkApi$DiscoveryResult", "", "Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResultInvoker")]
    public interface IMenaggioApiDiscoveryResult : IJavaObject, IDisposable
    {
        /// <summary>
        /// Typed as Java.Lang.Integer rather than int, so the value can be null. The setter writes
        /// the value back through setBinauralGroupId on the same Java object.
        /// </summary>
        Java.Lang.Integer BinauralGroupId
        {
            [Register("getBinauralGroupId", "()Ljava/lang/Integer;", "GetGetBinauralGroupIdHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResultInvoker, MenaggioBinding-Android")]
            get;
            [Register("setBinauralGroupId", "(Ljava/lang/Integer;)V", "GetSetBinauralGroupId_Ljava_lang_Integer_Handler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResultInvoker, MenaggioBinding-Android")]
            set;
        }

        string BluetoothName
        {
            [Register("getBluetoothName", "()Ljava/lang/String;", "GetGetBluetoothNameHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResultInvoker, MenaggioBinding-Android")]
            get;
        }

        /// <summary>
        /// ContraSerialNumber goes with HasContra below. HasContra exists only on discovery
        /// results, while paired device info keeps ContraSerialNumber without it.
        /// </summary>
        string ContraSerialNumber
        {
            [Register("getContraSerialNumber", "()Ljava/lang/String;", "GetGetContraSerialNumberHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResultInvoker, MenaggioBinding-Android")]
            get;
        }

        string DeviceLabel
        {
            [Register("getDeviceLabel", "()Ljava/lang/String;", "GetGetDeviceLabelHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResultInvoker, MenaggioBinding-Android")]
            get;
        }

        /// <summary>
        /// DeviceOptions, MainBrand and PrivateLabel come back as raw ints (JNI type I). No managed
        /// enum or flags type is applied to them here.
        /// </summary>
        int DeviceOptions
        {
            [Register("getDeviceOptions", "()I", "GetGetDeviceOptionsHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResultInvoker, MenaggioBinding-Android")]
            get;
        }

        bool HasContra
        {
            [Register("hasContra", "()Z", "GetHasContraHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResultInvoker, MenaggioBinding-Android")]
            get;
        }

        int MainBrand
        {
            [Register("getMainBrand", "()I", "GetGetMainBrandHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResultInvoker, MenaggioBinding-Android")]
            get;
        }

        int PrivateLabel
        {
            [Register("getPrivateLabel", "()I", "GetGetPrivateLabelHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResultInvoker, MenaggioBinding-Android")]
            get;
        }

        string ProductId
        {
            [Register("getProductId", "()Ljava/lang/String;", "GetGetProductIdHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResultInvoker, MenaggioBinding-Android")]
            get;
        }

        string SerialNumber
        {
            [Register("getSerialNumber", "()Ljava/lang/String;", "GetGetSerialNumberHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResultInvoker, MenaggioBinding-Android")]
            get;
        }

        /// <summary>
        /// Returned as the Java HDSide type named in the signature. This is the same type that
        /// IRemoteControl methods take to pick a side.
        /// </summary>
        HDSide Side
        {
            [Register("getSide", "()Lcom/norlebex/mobilesdk/chiavenna/HDSide;", "GetGetSideHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiDiscoveryResultInvoker, MenaggioBinding-Android")]
            get;
        }
    }

    /// <summary>
    /// Internal, and bound to the Java PairingCallback. Its methods carry no serial numbers and
    /// have no binaural forms, unlike the public IMenaggioApiPairingCallback below.
    /// </summary>
    [Register("com/norlebex/mobilesdk/chiavenna/SdkApi$PairingCallback", "", "Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInternalPairingCallbackInvoker")]
    internal interface IMenaggioApiInternalPairingCallback : IJavaObject, IDisposable
    {
        [Register("onPairingAborted", "()V", "GetOnPairingAbortedHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInternalPairingCallbackInvoker, MenaggioBinding-Android")]
        void OnPairingAborted();

        /// <summary>
        /// PairingFailedReason is passed as the Java type named in the signature, the same type the
        /// public callback's failure methods take.
        /// </summary>
        [Register("onPairingFailed", "(Lcom/norlebex/mobilesdk/chiavenna/PairingFailedReason;)V", "GetOnPairingFailed_Lcom_norlebex_mobilesdk_chiavenna_PairingFailedReason_Handler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInternalPairingCallbackInvoker, MenaggioBinding-Android")]
        void OnPairingFailed(PairingFailedReason reason);

        [Register("onPairingSuccess", "(Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;)V", "GetOnPairingSuccess_Lcom_norlebex_mobilesdk_chiavenna_SdkApi_PairedDeviceInfo_Handler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiInternalPairingCallbackInvoker, MenaggioBinding-Android")]
        void OnPairingSuccess(IMenaggioApiPairedDeviceInfo deviceInfo);
    }

    /// <summary>
    /// Wraps the Java PairedDeviceInfo. It has the same members as a discovery result, except that
    /// it lacks HasContra and adds SerializedPairedDeviceHandle.
    /// </summary>
    [Register("com/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo", "", "Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfoInvoker")]
    public interface IMenaggioApiPairedDeviceInfo : IJavaObject, IDisposable
    {
        /// <summary>
        /// A nullable boxed Integer with a setter, as on IMenaggioApiDiscoveryResult. Both Register
        /// strings here point at this interface's own invoker, not the discovery result's.
        /// </summary>
        Java.Lang.Integer BinauralGroupId
        {
            [Register("getBinauralGroupId", "()Ljava/lang/Integer;", "GetGetBinauralGroupIdHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfoInvoker, MenaggioBinding-Android")]
            get;
            [Register("setBinauralGroupId", "(Ljava/lang/Integer;)V", "GetSetBinauralGroupId_Ljava_lang_Integer_Handler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfoInvoker, MenaggioBinding-Android")]
            set;
        }

        string BluetoothName
        {
            [Register("getBluetoothName", "()Ljava/lang/String;", "GetGetBluetoothNameHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfoInvoker, MenaggioBinding-Android")]
            get;
        }

        string ContraSerialNumber
        {
            [Register("getContraSerialNumber", "()Ljava/lang/String;", "GetGetContraSerialNumberHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfoInvoker, MenaggioBinding-Android")]
            get;
        }

        string DeviceLabel
        {
            [Register("getDeviceLabel", "()Ljava/lang/String;", "GetGetDeviceLabelHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfoInvoker, MenaggioBinding-Android")]
            get;
        }

        int DeviceOptions
        {
            [Register("getDeviceOptions", "()I", "GetGetDeviceOptionsHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfoInvoker, MenaggioBinding-Android")]
            get;
        }

        int MainBrand
        {
            [Register("getMainBrand", "()I", "GetGetMainBrandHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfoInvoker, MenaggioBinding-Android")]
            get;
        }

        int PrivateLabel
        {
            [Register("getPrivateLabel", "()I", "GetGetPrivateLabelHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfoInvoker, MenaggioBinding-Android")]
            get;
        }

        string ProductId
        {
            [Register("getProductId", "()Ljava/lang/String;", "GetGetProductIdHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfoInvoker, MenaggioBinding-Android")]
            get;
        }

        string SerialNumber
        {
            [Register("getSerialNumber", "()Ljava/lang/String;", "GetGetSerialNumberHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfoInvoker, MenaggioBinding-Android")]
            get;
        }

        /// <summary>
        /// Only this interface exposes this member. It comes back as a plain Java String, and no
        /// parsing is applied to it here.
        /// </summary>
        string SerializedPairedDeviceHandle
        {
            [Register("getSerializedPairedDeviceHandle", "()Ljava/lang/String;", "GetGetSerializedPairedDeviceHandleHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfoInvoker, MenaggioBinding-Android")]
            get;
        }

        /// <summary>
        /// The same Java HDSide type as on the discovery result. GetDeviceInfo on IRemoteControl
        /// takes an HDSide and returns this interface.
        /// </summary>
        HDSide Side
        {
            [Register("getSide", "()Lcom/norlebex/mobilesdk/chiavenna/HDSide;", "GetGetSideHandler:Com.Norlebex.Mobilesdk.Menaggio.IMenaggioApiPairedDeviceInfoInvoker, MenaggioBinding-Android")]
            get;
        }
    }

    /// <summary>
    /// Has no Register attribute, so no Java method maps onto it. Its methods identify devices by
    /// serial number, and the binaural forms report a left and right device together in one call.
    /// </summary>
    public interface IMenaggioApiPairingCallback
    {
        void OnPairingAborted(string serialNumber);
        void OnPairingSuccess(IMenaggioApiPairedDeviceInfo deviceInfo);
        void OnPairingFailed(string serialNumber, PairingFailedReason reason);
        /// <summary>
        /// Each binaural form takes the left value first and then the right, the same order
        /// CreateRemoteControl uses for its two devices.
        /// </summary>
        void OnBinauralPairingAborted(string leftSerialNumber, string rightSerialNumber);
        void OnBinauralPairingSuccess(IMenaggioApiPairedDeviceInfo leftDeviceInfo, IMenaggioApiPairedDeviceInfo rightDeviceInfo);
        void OnBinauralPairingFailed(string leftSerialNumber, string rightSerialNumber, PairingFailedReason reason);
    }

    /// <summary>
    /// The control returned by CreateRemoteControl. Methods that read or change one side take an
    /// HDSide argument, while the properties take no side.
    /// </summary>
    [Register("com/norlebex/mobilesdk/chiavenna/RemoteControl", "", "Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker")]
    public interface IRemoteControl : IJavaObject, IDisposable
    {
        /// <summary>
        /// Returns a RemoteControl$Program wrapper. ActivateProgram takes the same type, so an
        /// element of FittedPrograms or ProgramsOnToggle can be passed back to it.
        /// </summary>
        IRemoteControlProgram ActiveProgram
        {
            [Register("getActiveProgram", "()Lcom/norlebex/mobilesdk/chiavenna/RemoteControl$Program;", "GetGetActiveProgramHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
            get;
        }

        /// <summary>
        /// Has both a getter and a setter, each a separate JNI call. AmbientBalanceMin and
        /// AmbientBalanceMax below are the matching bound getters.
        /// </summary>
        int AmbientBalance
        {
            [Register("getAmbientBalance", "()I", "GetGetAmbientBalanceHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
            get;
            [Register("setAmbientBalance", "(I)V", "GetSetAmbientBalance_IHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
            set;
        }

        int AmbientBalanceMax
        {
            [Register("getAmbientBalanceMax", "()I", "GetGetAmbientBalanceMaxHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
            get;
        }

        int AmbientBalanceMin
        {
            [Register("getAmbientBalanceMin", "()I", "GetGetAmbientBalanceMinHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
            get;
        }

        /// <summary>
        /// FittedPrograms and ProgramsOnToggle are two separate lists of the same program type.
        /// Each is read from its own Java getter returning a java.util.List.
        /// </summary>
        IList<IRemoteControlProgram> FittedPrograms
        {
            [Register("getFittedPrograms", "()Ljava/util/List;", "GetGetFittedProgramsHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
            get;
        }

        /// <summary>
        /// Read from the Java isDisposed method. Dispose below is bound to the Java dispose method.
        /// </summary>
        bool IsDisposed
        {
            [Register("isDisposed", "()Z", "GetIsDisposedHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
            get;
        }

        IList<IRemoteControlProgram> ProgramsOnToggle
        {
            [Register("getProgramsOnToggle", "()Ljava/util/List;", "GetGetProgramsOnToggleHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
            get;
        }

        /// <summary>
        /// Follows the same pattern as AmbientBalance: a get/set value with separate Min and Max
        /// getters.
        /// </summary>
        int TinnitusNoiserVolume
        {
            [Register("getTinnitusNoiserVolume", "()I", "GetGetTinnitusNoiserVolumeHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
            get;
            [Register("setTinnitusNoiserVolume", "(I)V", "GetSetTinnitusNoiserVolume_IHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
            set;
        }

        int TinnitusNoiserVolumeMax
        {
            [Register("getTinnitusNoiserVolumeMax", "()I", "GetGetTinnitusNoiserVolumeMaxHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
            get;
        }

        int TinnitusNoiserVolumeMin
        {
            [Register("getTinnitusNoiserVolumeMin", "()I", "GetGetTinnitusNoiserVolumeMinHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
            get;
        }

        /// <summary>
        /// Only the volume bounds are properties. The current volume is read per side through
        /// GetVolume and written through SetVolumeOnSide or SetVolumeOnBothSides.
        /// </summary>
        int VolumeMax
        {
            [Register("getVolumeMax", "()I", "GetGetVolumeMaxHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
            get;
        }

        int VolumeMin
        {
            [Register("getVolumeMin", "()I", "GetGetVolumeMinHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
            get;
        }

        /// <summary>
        /// Takes the same RemoteControl$Program type that ActiveProgram returns.
        /// </summary>
        [Register("activateProgram", "(Lcom/norlebex/mobilesdk/chiavenna/RemoteControl$Program;)V", "GetActivateProgram_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_Handler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
        void ActivateProgram(IRemoteControlProgram program);

        /// <summary>
        /// Connect and Disconnect each take one HDSide. GetConnectionState reports the state for a
        /// given side.
        /// </summary>
        [Register("connect", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)V", "GetConnect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
        void Connect(HDSide side);

        [Register("disconnect", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)V", "GetDisconnect_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
        void Disconnect(HDSide side);

        /// <summary>
        /// Declared new because IDisposable already declares Dispose(), and this member carries the
        /// Register for the Java dispose method. A class with one public Dispose() satisfies both
        /// interface members.
        /// </summary>
        [Register("dispose", "()V", "GetDisposeHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
        new void Dispose();

        /// <summary>
        /// GetAutoOn and SetAutoOn form a per-side pair; both take an HDSide and use a boolean
        /// value.
        /// </summary>
        [Register("getAutoOn", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)Z", "GetGetAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
        bool GetAutoOn(HDSide side);

        [Register("getBluetoothDeviceName", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)Ljava/lang/String;", "GetGetBluetoothDeviceName_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
        string GetBluetoothDeviceName(HDSide side);

        [Register("getChargePercent", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)I", "GetGetChargePercent_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
        int GetChargePercent(HDSide side);

        /// <summary>
        /// Returns the Java HdConnectionState type named in the signature, not a managed enum.
        /// </summary>
        [Register("getConnectionState", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)Lcom/norlebex/mobilesdk/chiavenna/HdConnectionState;", "GetGetConnectionState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
        HdConnectionState GetConnectionState(HDSide side);

        /// <summary>
        /// Returns the same paired device info type that CreateRemoteControl takes for its left and
        /// right arguments.
        /// </summary>
        [Register("getDeviceInfo", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)Lcom/norlebex/mobilesdk/chiavenna/SdkApi$PairedDeviceInfo;", "GetGetDeviceInfo_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
        IMenaggioApiPairedDeviceInfo GetDeviceInfo(HDSide side);

        [Register("getIsCharging", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)Z", "GetGetIsCharging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
        bool GetIsCharging(HDSide side);

        /// <summary>
        /// GetMicAttenuation reads a per-side boolean. SetMicAttenuationOnSide below writes the
        /// same setting for one side.
        /// </summary>
        [Register("getMicAttenuation", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)Z", "GetGetMicAttenuation_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
        bool GetMicAttenuation(HDSide side);

        [Register("getVolume", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)I", "GetGetVolume_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
        int GetVolume(HDSide side);

        [Register("isRechargeable", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;)Z", "GetIsRechargeable_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Handler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
        bool IsRechargeable(HDSide side);

        /// <summary>
        /// Takes an HDSide and a callback, and also returns a RemoteControlReadoutResult directly.
        /// The callback and the result are both Java types per the signature.
        /// </summary>
        [Register("readBatteryState", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;Lcom/norlebex/mobilesdk/chiavenna/RemoteControl$BatteryStateCallback;)Lcom/norlebex/mobilesdk/chiavenna/RemoteControlReadoutResult;", "GetReadBatteryState_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryStateCallback_Handler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
        RemoteControlReadoutResult ReadBatteryState(HDSide side, IRemoteControlBatteryStateCallback callback);

        /// <summary>
        /// Same shape as ReadBatteryState: a side, a callback of its own type, and a
        /// RemoteControlReadoutResult returned.
        /// </summary>
        [Register("readDataLogging", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;Lcom/norlebex/mobilesdk/chiavenna/RemoteControl$DataLoggingCallback;)Lcom/norlebex/mobilesdk/chiavenna/RemoteControlReadoutResult;", "GetReadDataLogging_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLoggingCallback_Handler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
        RemoteControlReadoutResult ReadDataLogging(HDSide side, IRemoteControlDataLoggingCallback callback);

        [Register("setAutoOn", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;Z)V", "GetSetAutoOn_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ZHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
        void SetAutoOn(HDSide side, bool autoOn);

        [Register("setMicAttenuationOnSide", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;Z)V", "GetSetMicAttenuationOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ZHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
        void SetMicAttenuationOnSide(HDSide side, bool enabled);

        /// <summary>
        /// Takes one step value and no side, and applies it to both sides in a single call.
        /// SetVolumeOnSide below targets a single HDSide instead.
        /// </summary>
        [Register("setVolumeOnBothSides", "(I)V", "GetSetVolumeOnBothSides_IHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
        void SetVolumeOnBothSides(int step);

        [Register("setVolumeOnSide", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;I)V", "GetSetVolumeOnSide_Lcom_norlebex_mobilesdk_chiavenna_HDSide_IHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlInvoker, MenaggioBinding-Android")]
        void SetVolumeOnSide(HDSide side, int step);
    }
}
