using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Belmerex.Blegenericmodule.Ble
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']"
	[Register("com/belmerex/blegenericmodule/ble/IHearingAidController", "", "Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker")]
	public interface IHearingAidController : IDisposable, IJavaObject
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='activate' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register("activate", "(Landroid/content/Context;)V", "GetActivate_Landroid_content_Context_Handler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		void Activate (Android.Content.Context p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='connectToHearingAidPair']"
		[Register("connectToHearingAidPair", "()V", "GetConnectToHearingAidPairHandler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		void ConnectToHearingAidPair ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='deactivate' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register("deactivate", "(Landroid/content/Context;)V", "GetDeactivate_Landroid_content_Context_Handler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		void Deactivate (Android.Content.Context p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='disconnectHearingAidPair']"
		[Register("disconnectHearingAidPair", "()V", "GetDisconnectHearingAidPairHandler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		void DisconnectHearingAidPair ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='getActiveProgramForSide' and count(parameter)=1 and parameter[1][@type='com.belmerex.sdk.modules.HearingAidSide']]"
		[Register("getActiveProgramForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Lcom/belmerex/sdk/modules/HearingAidProgram;", "GetGetActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		Com.Belmerex.Sdk.Modules.HearingAidProgram GetActiveProgramForSide (Com.Belmerex.Sdk.Modules.HearingAidSide p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='getBatteryLevelForSide' and count(parameter)=1 and parameter[1][@type='com.belmerex.sdk.modules.HearingAidSide']]"
		[Register("getBatteryLevelForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Ljava/lang/Integer;", "GetGetBatteryLevelForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		Java.Lang.Integer GetBatteryLevelForSide (Com.Belmerex.Sdk.Modules.HearingAidSide p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='getConnectionStateForSide' and count(parameter)=1 and parameter[1][@type='com.belmerex.sdk.modules.HearingAidSide']]"
		[Register("getConnectionStateForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Lcom/belmerex/sdk/modules/ConnectionState;", "GetGetConnectionStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		Com.Belmerex.Sdk.Modules.ConnectionState GetConnectionStateForSide (Com.Belmerex.Sdk.Modules.HearingAidSide p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='getMainVolumeForSide' and count(parameter)=1 and parameter[1][@type='com.belmerex.sdk.modules.HearingAidSide']]"
		[Register("getMainVolumeForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Ljava/lang/Integer;", "GetGetMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		Java.Lang.Integer GetMainVolumeForSide (Com.Belmerex.Sdk.Modules.HearingAidSide p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='getMainVolumeRangeForSide' and count(parameter)=1 and parameter[1][@type='com.belmerex.sdk.modules.HearingAidSide']]"
		[Register("getMainVolumeRangeForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Lcom/belmerex/sdk/modules/IntRange;", "GetGetMainVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		Com.Belmerex.Sdk.Modules.IntRange GetMainVolumeRangeForSide (Com.Belmerex.Sdk.Modules.HearingAidSide p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='getMicMuteForSide' and count(parameter)=1 and parameter[1][@type='com.belmerex.sdk.modules.HearingAidSide']]"
		[Register("getMicMuteForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Z", "GetGetMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		bool GetMicMuteForSide (Com.Belmerex.Sdk.Modules.HearingAidSide p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='getStreamingMuteForSide' and count(parameter)=1 and parameter[1][@type='com.belmerex.sdk.modules.HearingAidSide']]"
		[Register("getStreamingMuteForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Ljava/lang/Boolean;", "GetGetStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		Java.Lang.Boolean GetStreamingMuteForSide (Com.Belmerex.Sdk.Modules.HearingAidSide p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='getStreamingStateForSide' and count(parameter)=1 and parameter[1][@type='com.belmerex.sdk.modules.HearingAidSide']]"
		[Register("getStreamingStateForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Lcom/belmerex/blegenericmodule/models/StreamingState;", "GetGetStreamingStateForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		Com.Belmerex.Blegenericmodule.Models.StreamingState GetStreamingStateForSide (Com.Belmerex.Sdk.Modules.HearingAidSide p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='getStreamingVolumeForSide' and count(parameter)=1 and parameter[1][@type='com.belmerex.sdk.modules.HearingAidSide']]"
		[Register("getStreamingVolumeForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Ljava/lang/Integer;", "GetGetStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		Java.Lang.Integer GetStreamingVolumeForSide (Com.Belmerex.Sdk.Modules.HearingAidSide p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='getStreamingVolumeRangeForSide' and count(parameter)=1 and parameter[1][@type='com.belmerex.sdk.modules.HearingAidSide']]"
		[Register("getStreamingVolumeRangeForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Lcom/belmerex/sdk/modules/IntRange;", "GetGetStreamingVolumeRangeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		Com.Belmerex.Sdk.Modules.IntRange GetStreamingVolumeRangeForSide (Com.Belmerex.Sdk.Modules.HearingAidSide p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='getUptimeSinceLastFittingForSide' and count(parameter)=1 and parameter[1][@type='com.belmerex.sdk.modules.HearingAidSide']]"
		[Register("getUptimeSinceLastFittingForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;)Ljava/lang/Integer;", "GetGetUptimeSinceLastFittingForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Handler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		Java.Lang.Integer GetUptimeSinceLastFittingForSide (Com.Belmerex.Sdk.Modules.HearingAidSide p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='persistHearingAidPair' and count(parameter)=1 and parameter[1][@type='com.belmerex.sdk.modules.HearingAidPair']]"
		[Register("persistHearingAidPair", "(Lcom/belmerex/sdk/modules/HearingAidPair;)V", "GetPersistHearingAidPair_Lcom_belmerex_sdk_modules_HearingAidPair_Handler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		void PersistHearingAidPair (Com.Belmerex.Sdk.Modules.HearingAidPair p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='removePersistedHearingAidPair']"
		[Register("removePersistedHearingAidPair", "()V", "GetRemovePersistedHearingAidPairHandler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		void RemovePersistedHearingAidPair ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='setActivationListener' and count(parameter)=1 and parameter[1][@type='com.belmerex.sdk.listeners.IActivationListener']]"
		[Register("setActivationListener", "(Lcom/belmerex/sdk/listeners/IActivationListener;)V", "GetSetActivationListener_Lcom_belmerex_sdk_listeners_IActivationListener_Handler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		void SetActivationListener (Com.Belmerex.Sdk.Listeners.IActivationListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='setActiveProgramForSide' and count(parameter)=2 and parameter[1][@type='com.belmerex.sdk.modules.HearingAidSide'] and parameter[2][@type='com.belmerex.sdk.modules.HearingAidProgram']]"
		[Register("setActiveProgramForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;Lcom/belmerex/sdk/modules/HearingAidProgram;)V", "GetSetActiveProgramForSide_Lcom_belmerex_sdk_modules_HearingAidSide_Lcom_belmerex_sdk_modules_HearingAidProgram_Handler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		void SetActiveProgramForSide (Com.Belmerex.Sdk.Modules.HearingAidSide p0, Com.Belmerex.Sdk.Modules.HearingAidProgram p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='setConnectionListener' and count(parameter)=1 and parameter[1][@type='com.belmerex.sdk.listeners.IHearingAidListener']]"
		[Register("setConnectionListener", "(Lcom/belmerex/sdk/listeners/IHearingAidListener;)V", "GetSetConnectionListener_Lcom_belmerex_sdk_listeners_IHearingAidListener_Handler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		void SetConnectionListener (Com.Belmerex.Sdk.Listeners.IHearingAidListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='setLoggingListener' and count(parameter)=1 and parameter[1][@type='com.belmerex.sdk.listeners.ILoggingListener']]"
		[Register("setLoggingListener", "(Lcom/belmerex/sdk/listeners/ILoggingListener;)V", "GetSetLoggingListener_Lcom_belmerex_sdk_listeners_ILoggingListener_Handler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		void SetLoggingListener (Com.Belmerex.Sdk.Listeners.ILoggingListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='setMainVolumeForSide' and count(parameter)=2 and parameter[1][@type='com.belmerex.sdk.modules.HearingAidSide'] and parameter[2][@type='int']]"
		[Register("setMainVolumeForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;I)V", "GetSetMainVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_IHandler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		void SetMainVolumeForSide (Com.Belmerex.Sdk.Modules.HearingAidSide p0, int p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='setMicMuteForSide' and count(parameter)=2 and parameter[1][@type='com.belmerex.sdk.modules.HearingAidSide'] and parameter[2][@type='boolean']]"
		[Register("setMicMuteForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;Z)V", "GetSetMicMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ZHandler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		void SetMicMuteForSide (Com.Belmerex.Sdk.Modules.HearingAidSide p0, bool p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='setScanningListener' and count(parameter)=1 and parameter[1][@type='com.belmerex.sdk.listeners.IScanningListener']]"
		[Register("setScanningListener", "(Lcom/belmerex/sdk/listeners/IScanningListener;)V", "GetSetScanningListener_Lcom_belmerex_sdk_listeners_IScanningListener_Handler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		void SetScanningListener (Com.Belmerex.Sdk.Listeners.IScanningListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='setStreamingMuteForSide' and count(parameter)=2 and parameter[1][@type='com.belmerex.sdk.modules.HearingAidSide'] and parameter[2][@type='boolean']]"
		[Register("setStreamingMuteForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;Z)V", "GetSetStreamingMuteForSide_Lcom_belmerex_sdk_modules_HearingAidSide_ZHandler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		void SetStreamingMuteForSide (Com.Belmerex.Sdk.Modules.HearingAidSide p0, bool p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='setStreamingVolumeForSide' and count(parameter)=2 and parameter[1][@type='com.belmerex.sdk.modules.HearingAidSide'] and parameter[2][@type='int']]"
		[Register("setStreamingVolumeForSide", "(Lcom/belmerex/sdk/modules/HearingAidSide;I)V", "GetSetStreamingVolumeForSide_Lcom_belmerex_sdk_modules_HearingAidSide_IHandler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		void SetStreamingVolumeForSide (Com.Belmerex.Sdk.Modules.HearingAidSide p0, int p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='startPairing' and count(parameter)=1 and parameter[1][@type='com.belmerex.sdk.modules.HearingAidPair']]"
		[Register("startPairing", "(Lcom/belmerex/sdk/modules/HearingAidPair;)V", "GetStartPairing_Lcom_belmerex_sdk_modules_HearingAidPair_Handler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		void StartPairing (Com.Belmerex.Sdk.Modules.HearingAidPair p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='startScanning']"
		[Register("startScanning", "()V", "GetStartScanningHandler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		void StartScanning ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/method[@name='stopScanning']"
		[Register("stopScanning", "()V", "GetStopScanningHandler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")]
		void StopScanning ();

		// Metadata.xml XPath property reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/property[@name='connectedHearingAidPair']"
		Com.Belmerex.Sdk.Modules.HearingAidPair ConnectedHearingAidPair {
			// The Register attribute ties this getter to the Java method
			// getConnectedHearingAidPair with JNI signature
			// "()Lcom/belmerex/sdk/modules/HearingAidPair;", meaning no arguments and one
			// HearingAidPair reference returned. The third argument names the connector,
			// GetGetConnectedHearingAidPairHandler, on IHearingAidControllerInvoker in the
			// Belmerex.Binding.Android assembly. The runtime looks these up by exact string, so
			// renaming the Java method, the handler, the invoker type or the assembly without
			// updating this attribute breaks the binding at run time rather than at compile time.
			// Because the Java return type is an object reference, the value reaching C# can be
			// null.
			[Register ("getConnectedHearingAidPair", "()Lcom/belmerex/sdk/modules/HearingAidPair;", "GetGetConnectedHearingAidPairHandler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")] get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/property[@name='persistedHearingAidPair']"
		Com.Belmerex.Sdk.Modules.HearingAidPair PersistedHearingAidPair {
			// Same pattern as ConnectedHearingAidPair, bound to getPersistedHearingAidPair with
			// signature "()Lcom/belmerex/sdk/modules/HearingAidPair;". This getter has no setter
			// here; the stored pair is written through PersistHearingAidPair and cleared through
			// RemovePersistedHearingAidPair, both declared above. The handler name
			// GetGetPersistedHearingAidPairHandler must match the static method on
			// IHearingAidControllerInvoker exactly, including the doubled "GetGet" that comes from
			// prefixing "Get" to the Java getter name. The result is a Java object reference, so
			// null has to be handled by callers.
			[Register ("getPersistedHearingAidPair", "()Lcom/belmerex/sdk/modules/HearingAidPair;", "GetGetPersistedHearingAidPairHandler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")] get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/property[@name='programList']"
		IList<Com.Belmerex.Sdk.Modules.HearingAidProgram> ProgramList {
			// Bound to getProgramList with signature "()Ljava/util/List;", which carries no
			// element type because Java generics are erased. The binding presents it as IList of
			// HearingAidProgram, so each element is marshalled to that type when read; an element
			// of another Java type would not fit that declaration. The list comes from the Java
			// side on each call of the getter. Per-side program selection uses
			// GetActiveProgramForSide and SetActiveProgramForSide, and changes arrive through
			// HearingAidProgramListChanged on IHearingAidListener.
			[Register ("getProgramList", "()Ljava/util/List;", "GetGetProgramListHandler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")] get;
		}

		// Metadata.xml XPath property reference: path="/api/package[@name='com.belmerex.blegenericmodule.ble']/interface[@name='IHearingAidController']/property[@name='scanningState']"
		Com.Belmerex.Sdk.Modules.ScanningState ScanningState {
			// Bound to getScanningState with signature
			// "()Lcom/belmerex/sdk/modules/ScanningState;", returning the Java ScanningState
			// object rather than the ScanningStateEnum defined in this assembly. Scanning is
			// started and stopped with StartScanning and StopScanning, and updates are delivered
			// through ScanningUpdated on IScanningListener. As with the other getters, the
			// connector string must name GetGetScanningStateHandler on
			// IHearingAidControllerInvoker in Belmerex.Binding.Android exactly, or the call fails
			// at run time.
			[Register ("getScanningState", "()Lcom/belmerex/sdk/modules/ScanningState;", "GetGetScanningStateHandler:Com.Belmerex.Blegenericmodule.Ble.IHearingAidControllerInvoker, Belmerex.Binding.Android")] get;
		}
	}
}
