using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Belmerex.Sdk.Listeners
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IHearingAidListener']"
	[Register("com/belmerex/sdk/listeners/IHearingAidListener", "", "Com.Belmerex.Sdk.Listeners.IHearingAidListenerInvoker")]
	public interface IHearingAidListener : IDisposable, IJavaObject
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IHearingAidListener']/method[@name='hearingAidActiveProgramChanged' and count(parameter)=2 and parameter[1][@type='com.belmerex.sdk.modules.HearingAid'] and parameter[2][@type='com.belmerex.sdk.modules.HearingAidProgram']]"
		[Register("hearingAidActiveProgramChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Lcom/belmerex/sdk/modules/HearingAidProgram;)V", "GetHearingAidActiveProgramChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_HearingAidProgram_Handler:Com.Belmerex.Sdk.Listeners.IHearingAidListenerInvoker, Belmerex.Binding.Android")]
		void HearingAidActiveProgramChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Com.Belmerex.Sdk.Modules.HearingAidProgram p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IHearingAidListener']/method[@name='hearingAidBatteryLevelChanged' and count(parameter)=2 and parameter[1][@type='com.belmerex.sdk.modules.HearingAid'] and parameter[2][@type='java.lang.Integer']]"
		[Register("hearingAidBatteryLevelChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Ljava/lang/Integer;)V", "GetHearingAidBatteryLevelChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_Handler:Com.Belmerex.Sdk.Listeners.IHearingAidListenerInvoker, Belmerex.Binding.Android")]
		void HearingAidBatteryLevelChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Java.Lang.Integer p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IHearingAidListener']/method[@name='hearingAidConnectionStateChanged' and count(parameter)=3 and parameter[1][@type='com.belmerex.sdk.modules.HearingAid'] and parameter[2][@type='com.belmerex.sdk.modules.ConnectionState'] and parameter[3][@type='com.belmerex.sdk.modules.SDKError']]"
		[Register("hearingAidConnectionStateChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Lcom/belmerex/sdk/modules/ConnectionState;Lcom/belmerex/sdk/modules/SDKError;)V", "GetHearingAidConnectionStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_ConnectionState_Lcom_belmerex_sdk_modules_SDKError_Handler:Com.Belmerex.Sdk.Listeners.IHearingAidListenerInvoker, Belmerex.Binding.Android")]
		void HearingAidConnectionStateChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Com.Belmerex.Sdk.Modules.ConnectionState p1, Com.Belmerex.Sdk.Modules.SDKError p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IHearingAidListener']/method[@name='hearingAidMainVolumeChanged' and count(parameter)=2 and parameter[1][@type='com.belmerex.sdk.modules.HearingAid'] and parameter[2][@type='java.lang.Integer']]"
		[Register("hearingAidMainVolumeChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Ljava/lang/Integer;)V", "GetHearingAidMainVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_Handler:Com.Belmerex.Sdk.Listeners.IHearingAidListenerInvoker, Belmerex.Binding.Android")]
		void HearingAidMainVolumeChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Java.Lang.Integer p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IHearingAidListener']/method[@name='hearingAidMainVolumeRangeChanged' and count(parameter)=2 and parameter[1][@type='com.belmerex.sdk.modules.HearingAid'] and parameter[2][@type='com.belmerex.sdk.modules.IntRange']]"
		[Register("hearingAidMainVolumeRangeChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Lcom/belmerex/sdk/modules/IntRange;)V", "GetHearingAidMainVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_Handler:Com.Belmerex.Sdk.Listeners.IHearingAidListenerInvoker, Belmerex.Binding.Android")]
		void HearingAidMainVolumeRangeChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Com.Belmerex.Sdk.Modules.IntRange p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IHearingAidListener']/method[@name='hearingAidMicMuteChanged' and count(parameter)=2 and parameter[1][@type='com.belmerex.sdk.modules.HearingAid'] and parameter[2][@type='java.lang.Boolean']]"
		[Register("hearingAidMicMuteChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Ljava/lang/Boolean;)V", "GetHearingAidMicMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_Handler:Com.Belmerex.Sdk.Listeners.IHearingAidListenerInvoker, Belmerex.Binding.Android")]
		void HearingAidMicMuteChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Java.Lang.Boolean p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IHearingAidListener']/method[@name='hearingAidPairingStateChanged' and count(parameter)=3 and parameter[1][@type='com.belmerex.sdk.modules.HearingAid'] and parameter[2][@type='com.belmerex.sdk.modules.PairingState'] and parameter[3][@type='com.belmerex.sdk.modules.SDKError']]"
		[Register("hearingAidPairingStateChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Lcom/belmerex/sdk/modules/PairingState;Lcom/belmerex/sdk/modules/SDKError;)V", "GetHearingAidPairingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_PairingState_Lcom_belmerex_sdk_modules_SDKError_Handler:Com.Belmerex.Sdk.Listeners.IHearingAidListenerInvoker, Belmerex.Binding.Android")]
		void HearingAidPairingStateChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Com.Belmerex.Sdk.Modules.PairingState p1, Com.Belmerex.Sdk.Modules.SDKError p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IHearingAidListener']/method[@name='hearingAidProgramListChanged' and count(parameter)=2 and parameter[1][@type='com.belmerex.sdk.modules.HearingAid'] and parameter[2][@type='java.util.List']]"
		[Register("hearingAidProgramListChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Ljava/util/List;)V", "GetHearingAidProgramListChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_util_List_Handler:Com.Belmerex.Sdk.Listeners.IHearingAidListenerInvoker, Belmerex.Binding.Android")]
		void HearingAidProgramListChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, IList<Com.Belmerex.Sdk.Modules.HearingAidProgram> p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IHearingAidListener']/method[@name='hearingAidStreamingMuteChanged' and count(parameter)=2 and parameter[1][@type='com.belmerex.sdk.modules.HearingAid'] and parameter[2][@type='java.lang.Boolean']]"
		[Register("hearingAidStreamingMuteChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Ljava/lang/Boolean;)V", "GetHearingAidStreamingMuteChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_Handler:Com.Belmerex.Sdk.Listeners.IHearingAidListenerInvoker, Belmerex.Binding.Android")]
		void HearingAidStreamingMuteChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Java.Lang.Boolean p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IHearingAidListener']/method[@name='hearingAidStreamingStateChanged' and count(parameter)=3 and parameter[1][@type='com.belmerex.sdk.modules.HearingAid'] and parameter[2][@type='com.belmerex.blegenericmodule.models.StreamingState'] and parameter[3][@type='com.belmerex.sdk.modules.SDKError']]"
		[Register("hearingAidStreamingStateChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Lcom/belmerex/blegenericmodule/models/StreamingState;Lcom/belmerex/sdk/modules/SDKError;)V", "GetHearingAidStreamingStateChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_blegenericmodule_models_StreamingState_Lcom_belmerex_sdk_modules_SDKError_Handler:Com.Belmerex.Sdk.Listeners.IHearingAidListenerInvoker, Belmerex.Binding.Android")]
		void HearingAidStreamingStateChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Com.Belmerex.Blegenericmodule.Models.StreamingState p1, Com.Belmerex.Sdk.Modules.SDKError p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IHearingAidListener']/method[@name='hearingAidStreamingVolumeChanged' and count(parameter)=2 and parameter[1][@type='com.belmerex.sdk.modules.HearingAid'] and parameter[2][@type='java.lang.Integer']]"
		[Register("hearingAidStreamingVolumeChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Ljava/lang/Integer;)V", "GetHearingAidStreamingVolumeChanged_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Integer_Handler:Com.Belmerex.Sdk.Listeners.IHearingAidListenerInvoker, Belmerex.Binding.Android")]
		void HearingAidStreamingVolumeChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Java.Lang.Integer p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IHearingAidListener']/method[@name='hearingAidStreamingVolumeRangeChanged' and count(parameter)=2 and parameter[1][@type='com.belmerex.sdk.modules.HearingAid'] and parameter[2][@type='com.belmerex.sdk.modules.IntRange']]"
		[Register("hearingAidStreamingVolumeRangeChanged", "(Lcom/belmerex/sdk/modules/HearingAid;Lcom/belmerex/sdk/modules/IntRange;)V", "GetHearingAidStreamingVolumeRangeChanged_Lcom_belmerex_sdk_modules_HearingAid_Lcom_belmerex_sdk_modules_IntRange_Handler:Com.Belmerex.Sdk.Listeners.IHearingAidListenerInvoker, Belmerex.Binding.Android")]
		void HearingAidStreamingVolumeRangeChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Com.Belmerex.Sdk.Modules.IntRange p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IHearingAidListener']/method[@name='uptimeSinceLastFittingSupportDetermined' and count(parameter)=2 and parameter[1][@type='com.belmerex.sdk.modules.HearingAid'] and parameter[2][@type='java.lang.Boolean']]"
		[Register("uptimeSinceLastFittingSupportDetermined", "(Lcom/belmerex/sdk/modules/HearingAid;Ljava/lang/Boolean;)V", "GetUptimeSinceLastFittingSupportDetermined_Lcom_belmerex_sdk_modules_HearingAid_Ljava_lang_Boolean_Handler:Com.Belmerex.Sdk.Listeners.IHearingAidListenerInvoker, Belmerex.Binding.Android")]
		void UptimeSinceLastFittingSupportDetermined (Com.Belmerex.Sdk.Modules.HearingAid p0, Java.Lang.Boolean p1);
	}
}
