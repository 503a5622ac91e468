using System;

using Android.Runtime;
using Java.Interop;

using Java.Lang;


namespace Com.Norlebex.Mobilesdk.Menaggio
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.Listener']"
	[Register ("com/norlebex/mobilesdk/chiavenna/RemoteControl$Listener", "", "Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListenerInvoker")]
	public interface IRemoteControlListener : IJavaObject, IDisposable
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.Listener']/method[@name='onChargePercentChanged' and count(parameter)=2 and parameter[1][@type='HDSide'] and parameter[2][@type='byte']]"
		[Register ("onChargePercentChanged", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;B)V", "GetOnChargePercentChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_BHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListenerInvoker, MenaggioBinding-Android")]
		void OnChargePercentChanged (HDSide side, sbyte chargePercent);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.Listener']/method[@name='onConnectCompleted' and count(parameter)=2 and parameter[1][@type='HDSide'] and parameter[2][@type='ConnectionFailureReason']]"
		[Register ("onConnectCompleted", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;Lcom/norlebex/mobilesdk/chiavenna/ConnectionFailureReason;)V", "GetOnConnectCompleted_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_ConnectionFailureReason_Handler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListenerInvoker, MenaggioBinding-Android")]
		void OnConnectCompleted (HDSide side, ConnectionFailureReason reason);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.Listener']/method[@name='onConnectionClosed' and count(parameter)=2 and parameter[1][@type='HDSide'] and parameter[2][@type='DisconnectReason']]"
		[Register ("onConnectionClosed", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;Lcom/norlebex/mobilesdk/chiavenna/DisconnectReason;)V", "GetOnConnectionClosed_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_DisconnectReason_Handler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListenerInvoker, MenaggioBinding-Android")]
		void OnConnectionClosed (HDSide side, DisconnectReason reason);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.Listener']/method[@name='onHearingSystemStateChanged' and count(parameter)=0]"
		[Register ("onHearingSystemStateChanged", "()V", "GetOnHearingSystemStateChangedHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListenerInvoker, MenaggioBinding-Android")]
		void OnHearingSystemStateChanged ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.Listener']/method[@name='onIsChargingChanged' and count(parameter)=2 and parameter[1][@type='HDSide'] and parameter[2][@type='boolean']]"
		[Register ("onIsChargingChanged", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;Z)V", "GetOnIsChargingChanged_Lcom_norlebex_mobilesdk_chiavenna_HDSide_ZHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlListenerInvoker, MenaggioBinding-Android")]
		void OnIsChargingChanged (HDSide side, bool isCharging);

	}
}
