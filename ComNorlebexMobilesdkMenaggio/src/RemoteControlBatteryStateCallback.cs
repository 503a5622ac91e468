using System;

using Android.Runtime;
using Java.Interop;

using Java.Lang;


namespace Com.Norlebex.Mobilesdk.Menaggio
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.BatteryStateCallback']"
	[Register ("com/norlebex/mobilesdk/chiavenna/RemoteControl$BatteryStateCallback", "", "Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryStateCallbackInvoker")]
	public interface IRemoteControlBatteryStateCallback : IJavaObject, IDisposable
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.BatteryStateCallback']/method[@name='onBatteryStateRead' and count(parameter)=2 and parameter[1][@type='HDSide'] and parameter[2][@type='RemoteControl.BatteryState']]"
		[Register ("onBatteryStateRead", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;Lcom/norlebex/mobilesdk/chiavenna/RemoteControl$BatteryState;)V", "GetOnBatteryStateRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_BatteryState_Handler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryStateCallbackInvoker, MenaggioBinding-Android")]
		void OnBatteryStateRead (HDSide side, IRemoteControlBatteryState batteryState);

	}
}
