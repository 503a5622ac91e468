using System;
using Android.Runtime;

namespace Com.Belmerex.Sdk.Listeners
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IActivationListener']"
	[Register("com/belmerex/sdk/listeners/IActivationListener", "", "Com.Belmerex.Sdk.Listeners.IActivationListenerInvoker")]
	public interface IActivationListener : IDisposable, IJavaObject
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IActivationListener']/method[@name='controllerActivated' and count(parameter)=1 and parameter[1][@type='com.belmerex.blegenericmodule.ble.IHearingAidController']]"
		[Register("controllerActivated", "(Lcom/belmerex/blegenericmodule/ble/IHearingAidController;)V", "GetControllerActivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Handler:Com.Belmerex.Sdk.Listeners.IActivationListenerInvoker, Belmerex.Binding.Android")]
		void ControllerActivated (Com.Belmerex.Blegenericmodule.Ble.IHearingAidController p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IActivationListener']/method[@name='controllerDeactivated' and count(parameter)=2 and parameter[1][@type='com.belmerex.blegenericmodule.ble.IHearingAidController'] and parameter[2][@type='com.belmerex.sdk.modules.SDKError']]"
		[Register("controllerDeactivated", "(Lcom/belmerex/blegenericmodule/ble/IHearingAidController;Lcom/belmerex/sdk/modules/SDKError;)V", "GetControllerDeactivated_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_Handler:Com.Belmerex.Sdk.Listeners.IActivationListenerInvoker, Belmerex.Binding.Android")]
		void ControllerDeactivated (Com.Belmerex.Blegenericmodule.Ble.IHearingAidController p0, Com.Belmerex.Sdk.Modules.SDKError p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IActivationListener']/method[@name='controllerFailedToActivate' and count(parameter)=2 and parameter[1][@type='com.belmerex.blegenericmodule.ble.IHearingAidController'] and parameter[2][@type='com.belmerex.sdk.modules.SDKError']]"
		[Register("controllerFailedToActivate", "(Lcom/belmerex/blegenericmodule/ble/IHearingAidController;Lcom/belmerex/sdk/modules/SDKError;)V", "GetControllerFailedToActivate_Lcom_belmerex_blegenericmodule_ble_IHearingAidController_Lcom_belmerex_sdk_modules_SDKError_Handler:Com.Belmerex.Sdk.Listeners.IActivationListenerInvoker, Belmerex.Binding.Android")]
		void ControllerFailedToActivate (Com.Belmerex.Blegenericmodule.Ble.IHearingAidController p0, Com.Belmerex.Sdk.Modules.SDKError p1);
	}
}
