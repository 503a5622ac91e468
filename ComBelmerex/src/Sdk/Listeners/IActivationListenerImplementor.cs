/*
 * Bridges a Java activation listener to managed events: the constructor creates a Java peer
 * object, and each of the three callbacks Java invokes on it wraps its controller and error
 * arguments in an EventArgs object and raises the matching handler field with the stored sender.
 * Handler fields left unassigned are skipped, and __IsEmpty tells when all three are unset.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Belmerex.Sdk.Listeners {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.belmerex.sdk.listeners']/interface[@name='IActivationListener']"
	[Register ("mono/com/belmerex/sdk/listeners/IActivationListenerImplementor")]
	internal sealed class IActivationListenerImplementor : Java.Lang.Object, global::Com.Belmerex.Sdk.Listeners.IActivationListener {

		object sender;

		public System.EventHandler<ControllerActivatedEventArgs> ControllerActivatedHandler;
		public System.EventHandler<ControllerDeactivatedEventArgs> ControllerDeactivatedHandler;
		public System.EventHandler<ControllerFailedToActivateEventArgs> ControllerFailedToActivateHandler;

		public IActivationListenerImplementor (object sender) : base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/belmerex/sdk/listeners/IActivationListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			// FinishCreateInstance runs the Java no-argument constructor on the handle that
			// StartCreateInstance allocated and the base constructor adopted.
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		public void ControllerActivated (global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController p0)
		{
			// Reading the field once into a local stops a handler cleared on another thread from
			// turning into a null call between the check and the invoke.
			var __h = ControllerActivatedHandler;
			if (__h != null)
				__h (sender, new global::Com.Belmerex.Sdk.Listeners.ControllerActivatedEventArgs (p0));
		}

		public void ControllerDeactivated (global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController p0, global::Com.Belmerex.Sdk.Modules.SDKError p1)
		{
			var __h = ControllerDeactivatedHandler;
			if (__h != null)
				__h (sender, new global::Com.Belmerex.Sdk.Listeners.ControllerDeactivatedEventArgs (p0, p1));
		}

		public void ControllerFailedToActivate (global::Com.Belmerex.Blegenericmodule.Ble.IHearingAidController p0, global::Com.Belmerex.Sdk.Modules.SDKError p1)
		{
			var __h = ControllerFailedToActivateHandler;
			if (__h != null)
				__h (sender, new global::Com.Belmerex.Sdk.Listeners.ControllerFailedToActivateEventArgs (p0, p1));
		}

		internal static bool __IsEmpty (IActivationListenerImplementor value)
		{
			// A null value throws here rather than counting as empty.
			return value.ControllerActivatedHandler == null && value.ControllerDeactivatedHandler == null && value.ControllerFailedToActivateHandler == null;
		}
	}
}
