using System;

using Android.Runtime;
using Java.Interop;

using Java.Lang;


namespace Com.Norlebex.Mobilesdk.Menaggio
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.DataLoggingCallback']"
	[Register ("com/norlebex/mobilesdk/chiavenna/RemoteControl$DataLoggingCallback", "", "Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLoggingCallbackInvoker")]
	public interface IRemoteControlDataLoggingCallback : IJavaObject, IDisposable
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.DataLoggingCallback']/method[@name='onDataLoggingRead' and count(parameter)=2 and parameter[1][@type='HDSide'] and parameter[2][@type='RemoteControl.DataLogging']]"
		[Register ("onDataLoggingRead", "(Lcom/norlebex/mobilesdk/chiavenna/HDSide;Lcom/norlebex/mobilesdk/chiavenna/RemoteControl$DataLogging;)V", "GetOnDataLoggingRead_Lcom_norlebex_mobilesdk_chiavenna_HDSide_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_DataLogging_Handler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLoggingCallbackInvoker, MenaggioBinding-Android")]
		void OnDataLoggingRead (HDSide side, IRemoteControlDataLogging dataLogging);

	}
}
