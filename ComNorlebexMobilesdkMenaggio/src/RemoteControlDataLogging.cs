/*
 * Exposes the Java RemoteControl$DataLogging interface to C# as read-only usage statistics for one
 * HDSide, delivered through IRemoteControlDataLoggingCallback.OnDataLoggingRead. A Register
 * attribute binds each member to a Java method and JNI signature, and
 * IRemoteControlDataLoggingInvoker wraps objects coming from Java. The per-program query takes an
 * IRemoteControlProgram, so callers pair this interface with program objects to read values
 * program by program.
 */
using System;

using Android.Runtime;
using Java.Interop;

using Java.Lang;
using Java.Util;


namespace Com.Norlebex.Mobilesdk.Menaggio
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.DataLogging']"
	[Register ("com/norlebex/mobilesdk/chiavenna/RemoteControl$DataLogging", "", "Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLoggingInvoker")]
	public interface IRemoteControlDataLogging : IJavaObject, IDisposable
	{
		/// <summary>
		/// Signature ()Z reads a boolean from the Java object; with no setter declared, it cannot
		/// be changed through this interface.
		/// </summary>
		bool IsEnabled {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.DataLogging']/method[@name='isEnabled' and count(parameter)=0]"
			[Register ("isEnabled", "()Z", "GetIsEnabledHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLoggingInvoker, MenaggioBinding-Android")]
			get;
		}

		/// <summary>
		/// The ()Ljava/util/Date; signature returns a Java.Util.Date wrapper, the managed peer of
		/// java.util.Date, not a System.DateTime, so convert it explicitly where a .NET date is
		/// needed.
		/// </summary>
		Date LastLoggingResetTime {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.DataLogging']/method[@name='getLastLoggingResetTime' and count(parameter)=0]"
			[Register ("getLastLoggingResetTime", "()Ljava/util/Date;", "GetGetLastLoggingResetTimeHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLoggingInvoker, MenaggioBinding-Android")]
			get;
		}

		/// <summary>
		/// A 32-bit Java int from signature ()I, passed through unchanged by the handler named in
		/// the connector string.
		/// </summary>
		int SecondsOfOperationSinceLastLoggingReset {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.DataLogging']/method[@name='getSecondsOfOperationSinceLastLoggingReset' and count(parameter)=0]"
			[Register ("getSecondsOfOperationSinceLastLoggingReset", "()I", "GetGetSecondsOfOperationSinceLastLoggingResetHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLoggingInvoker, MenaggioBinding-Android")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.DataLogging']/method[@name='getPermilleInProgramSinceLastLoggingReset' and count(parameter)=1 and parameter[1][@type='RemoteControl.Program']]"
		[Register ("getPermilleInProgramSinceLastLoggingReset", "(Lcom/norlebex/mobilesdk/chiavenna/RemoteControl$Program;)I", "GetGetPermilleInProgramSinceLastLoggingReset_Lcom_norlebex_mobilesdk_chiavenna_RemoteControl_Program_Handler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlDataLoggingInvoker, MenaggioBinding-Android")]
		int GetPermilleInProgramSinceLastLoggingReset (IRemoteControlProgram program);

	}
}
