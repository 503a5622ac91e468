using System;
using Android.Runtime;

namespace Com.Belmerex.Sdk.Listeners
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IScanningListener']"
	[Register("com/belmerex/sdk/listeners/IScanningListener", "", "Com.Belmerex.Sdk.Listeners.IScanningListenerInvoker")]
	public interface IScanningListener : IDisposable, IJavaObject
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IScanningListener']/method[@name='hearingAidPairDiscovered' and count(parameter)=1 and parameter[1][@type='com.belmerex.sdk.modules.HearingAidPair']]"
		[Register("hearingAidPairDiscovered", "(Lcom/belmerex/sdk/modules/HearingAidPair;)V", "GetHearingAidPairDiscovered_Lcom_belmerex_sdk_modules_HearingAidPair_Handler:Com.Belmerex.Sdk.Listeners.IScanningListenerInvoker, Belmerex.Binding.Android")]
		void HearingAidPairDiscovered (Com.Belmerex.Sdk.Modules.HearingAidPair p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IScanningListener']/method[@name='hearingAidRemoved' and count(parameter)=1 and parameter[1][@type='com.belmerex.sdk.modules.HearingAid']]"
		[Register("hearingAidRemoved", "(Lcom/belmerex/sdk/modules/HearingAid;)V", "GetHearingAidRemoved_Lcom_belmerex_sdk_modules_HearingAid_Handler:Com.Belmerex.Sdk.Listeners.IScanningListenerInvoker, Belmerex.Binding.Android")]
		void HearingAidRemoved (Com.Belmerex.Sdk.Modules.HearingAid p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IScanningListener']/method[@name='scanningUpdated' and count(parameter)=1 and parameter[1][@type='com.belmerex.sdk.modules.ScanningState']]"
		[Register("scanningUpdated", "(Lcom/belmerex/sdk/modules/ScanningState;)V", "GetScanningUpdated_Lcom_belmerex_sdk_modules_ScanningState_Handler:Com.Belmerex.Sdk.Listeners.IScanningListenerInvoker, Belmerex.Binding.Android")]
		void ScanningUpdated (Com.Belmerex.Sdk.Modules.ScanningState p0);
	}
}
