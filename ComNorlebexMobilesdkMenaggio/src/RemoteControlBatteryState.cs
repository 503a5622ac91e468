/*
 * Gives .NET a read-only view of the Java RemoteControl$BatteryState interface, so a battery
 * reading from the SDK can be queried from C#. The Register attribute links the interface to its
 * Java name and to IRemoteControlBatteryStateInvoker, which wraps incoming Java objects. Instances
 * arrive through IRemoteControlBatteryStateCallback.OnBatteryStateRead together with their HDSide.
 */
using System;

using Android.Runtime;
using Java.Interop;

using Java.Lang;


namespace Com.Norlebex.Mobilesdk.Menaggio
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.BatteryState']"
	[Register ("com/norlebex/mobilesdk/chiavenna/RemoteControl$BatteryState", "", "Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryStateInvoker")]
	public interface IRemoteControlBatteryState : IJavaObject, IDisposable
	{
		/// <summary>
		/// The JNI signature ()Z means the Java method returns a boolean, and since no setter is
		/// declared the value can only be read.
		/// </summary>
		bool IsCharging {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.BatteryState']/method[@name='isCharging' and count(parameter)=0]"
			[Register ("isCharging", "()Z", "GetIsChargingHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryStateInvoker, MenaggioBinding-Android")]
			get;
		}

		int StateOfChargePercent {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.BatteryState']/method[@name='getStateOfChargePercent' and count(parameter)=0]"
			[Register ("getStateOfChargePercent", "()I", "GetGetStateOfChargePercentHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryStateInvoker, MenaggioBinding-Android")]
			get;
		}

		/// <summary>
		/// The int comes straight from the Java object with no scaling in this binding.
		/// </summary>
		int StateOfHealthActualCapacity10ua {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.BatteryState']/method[@name='getStateOfHealthActualCapacity10ua' and count(parameter)=0]"
			[Register ("getStateOfHealthActualCapacity10ua", "()I", "GetGetStateOfHealthActualCapacity10uaHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryStateInvoker, MenaggioBinding-Android")]
			get;
		}

		/// <summary>
		/// The connector names a handler on IRemoteControlBatteryStateInvoker in the
		/// MenaggioBinding-Android assembly, and calls reach the Java getter through it.
		/// </summary>
		int StateOfHealthFullChargeCyclesTenths {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.BatteryState']/method[@name='getStateOfHealthFullChargeCyclesTenths' and count(parameter)=0]"
			[Register ("getStateOfHealthFullChargeCyclesTenths", "()I", "GetGetStateOfHealthFullChargeCyclesTenthsHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlBatteryStateInvoker, MenaggioBinding-Android")]
			get;
		}

	}
}
