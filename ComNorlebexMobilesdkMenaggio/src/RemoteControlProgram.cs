/*
 * Gives C# read-only access to the Java RemoteControl$Program interface, whose objects describe
 * one program and can be passed to
 * IRemoteControlDataLogging.GetPermilleInProgramSinceLastLoggingReset. The Register attribute
 * links it to its Java name and to IRemoteControlProgramInvoker, which wraps Java objects. Each
 * property is a getter bound to one Java method.
 */
using System;

using Android.Runtime;
using Java.Interop;

using Java.Lang;


namespace Com.Norlebex.Mobilesdk.Menaggio
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.Program']"
	[Register ("com/norlebex/mobilesdk/chiavenna/RemoteControl$Program", "", "Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgramInvoker")]
	public interface IRemoteControlProgram : IJavaObject, IDisposable
	{
		/// <summary>
		/// Signature ()Z gives a boolean; no setter is declared, so the flag is read-only from C#.
		/// </summary>
		bool HasAmbientBalance {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.Program']/method[@name='hasAmbientBalance' and count(parameter)=0]"
			[Register ("hasAmbientBalance", "()Z", "GetHasAmbientBalanceHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgramInvoker, MenaggioBinding-Android")]
			get;
		}

		/// <summary>
		/// The getter runs through the handler that the connector string names on
		/// IRemoteControlProgramInvoker.
		/// </summary>
		bool HasTinnitusNoiser {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.Program']/method[@name='hasTinnitusNoiser' and count(parameter)=0]"
			[Register ("hasTinnitusNoiser", "()Z", "GetHasTinnitusNoiserHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgramInvoker, MenaggioBinding-Android")]
			get;
		}

		/// <summary>
		/// A Java int from getIndex; this interface places no bound on it.
		/// </summary>
		int Index {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.Program']/method[@name='getIndex' and count(parameter)=0]"
			[Register ("getIndex", "()I", "GetGetIndexHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgramInvoker, MenaggioBinding-Android")]
			get;
		}

		/// <summary>
		/// Returned as a plain int (signature ()I), not as a managed enum, so any mapping to named
		/// kinds is left to the caller.
		/// </summary>
		int ProgramType {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.norlebex.mobilesdk.chiavenna']/interface[@name='RemoteControl.Program']/method[@name='getProgramType' and count(parameter)=0]"
			[Register ("getProgramType", "()I", "GetGetProgramTypeHandler:Com.Norlebex.Mobilesdk.Menaggio.IRemoteControlProgramInvoker, MenaggioBinding-Android")]
			get;
		}

	}
}
