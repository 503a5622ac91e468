/*
 * Turns calls on IHearingAidListener into .NET events. Constructing it creates a matching Java
 * object under the registered name. Each of the thirteen interface methods wraps its arguments in
 * the matching EventArgs type and invokes the corresponding public handler field, passing the
 * sender given at construction. __IsEmpty reports whether every handler field is null.
 */
using System;

using Android.Runtime;

namespace Com.Belmerex.Sdk.Listeners
{
	/// <summary>
	/// An implementation of Com.Belmerex.Sdk.Listeners.IHearingAidListener which uses
	/// events for each method.
	/// </summary>
	[Register ("mono/com/belmerex/sdk/listeners/IHearingAidListenerImplementor")]
	internal sealed class IHearingAidListenerImplementor : global::Java.Lang.Object, IHearingAidListener
	{
		/// <summary>
		/// Passed as the sender of every raised event instead of this implementor, so subscribers
		/// see the object given to the constructor.
		/// </summary>
		object sender;

		/// <summary>
		/// One delegate field per listener method; a null field means nothing is raised for that
		/// method, and __IsEmpty checks all thirteen.
		/// </summary>
		public EventHandler<HearingAidActiveProgramChangedEventArgs> HearingAidActiveProgramChangedHandler;
		public EventHandler<HearingAidBatteryLevelChangedEventArgs> HearingAidBatteryLevelChangedHandler;
		public EventHandler<HearingAidConnectionStateChangedEventArgs> HearingAidConnectionStateChangedHandler;
		public EventHandler<HearingAidMainVolumeChangedEventArgs> HearingAidMainVolumeChangedHandler;
		public EventHandler<HearingAidMainVolumeRangeChangedEventArgs> HearingAidMainVolumeRangeChangedHandler;
		public EventHandler<HearingAidMicMuteChangedEventArgs> HearingAidMicMuteChangedHandler;
		public EventHandler<HearingAidPairingStateChangedEventArgs> HearingAidPairingStateChangedHandler;
		public EventHandler<HearingAidProgramListChangedEventArgs> HearingAidProgramListChangedHandler;
		public EventHandler<HearingAidStreamingMuteChangedEventArgs> HearingAidStreamingMuteChangedHandler;
		public EventHandler<HearingAidStreamingStateChangedEventArgs> HearingAidStreamingStateChangedHandler;
		public EventHandler<HearingAidStreamingVolumeChangedEventArgs> HearingAidStreamingVolumeChangedHandler;
		public EventHandler<HearingAidStreamingVolumeRangeChangedEventArgs> HearingAidStreamingVolumeRangeChangedHandler;
		public EventHandler<UptimeSinceLastFittingSupportDeterminedEventArgs> UptimeSinceLastFittingSupportDeterminedHandler;

		/// <summary>
		/// Creation takes two steps: StartCreateInstance yields a local reference that the base
		/// takes over through TransferLocalRef, then FinishCreateInstance completes it with the
		/// no-argument "()V" constructor.
		/// </summary>
		public IHearingAidListenerImplementor (object sender)
			: base (JNIEnv.StartCreateInstance ("mono/com/belmerex/sdk/listeners/IHearingAidListenerImplementor", "()V"), JniHandleOwnership.TransferLocalRef)
		{
			JNIEnv.FinishCreateInstance (this.Handle, "()V");
			this.sender = sender;
		}
		
		public void HearingAidActiveProgramChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Com.Belmerex.Sdk.Modules.HearingAidProgram p1)
		{
			// The handler is read into a local first, so a subscriber removed on another thread
			// between the null check and the call cannot cause a NullReferenceException; with no
			// handler the call does nothing and no event data is allocated.
			var handler = HearingAidActiveProgramChangedHandler;
			if (handler != null)
				handler (this.sender, new HearingAidActiveProgramChangedEventArgs (p0, p1));
		}
		
		public void HearingAidBatteryLevelChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Java.Lang.Integer p1)
		{
			// Same copy-then-check pattern; p1 is passed on as a Java Integer, not unboxed.
			var handler = HearingAidBatteryLevelChangedHandler;
			if (handler != null)
				handler (this.sender, new HearingAidBatteryLevelChangedEventArgs (p0, p1));
		}
		
		public void HearingAidConnectionStateChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Com.Belmerex.Sdk.Modules.ConnectionState p1, Com.Belmerex.Sdk.Modules.SDKError p2)
		{
			// All three values, including a possibly null SDKError, go into the event data
			// unchanged.
			var handler = HearingAidConnectionStateChangedHandler;
			if (handler != null)
				handler (this.sender, new HearingAidConnectionStateChangedEventArgs (p0, p1, p2));
		}
		
		public void HearingAidMainVolumeChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Java.Lang.Integer p1)
		{
			var handler = HearingAidMainVolumeChangedHandler;
			if (handler != null)
				handler (this.sender, new HearingAidMainVolumeChangedEventArgs (p0, p1));
		}
		
		public void HearingAidMainVolumeRangeChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Com.Belmerex.Sdk.Modules.IntRange p1)
		{
			var handler = HearingAidMainVolumeRangeChangedHandler;
			if (handler != null)
				handler (this.sender, new HearingAidMainVolumeRangeChangedEventArgs (p0, p1));
		}
		
		public void HearingAidMicMuteChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Java.Lang.Boolean p1)
		{
			var handler = HearingAidMicMuteChangedHandler;
			if (handler != null)
				handler (this.sender, new HearingAidMicMuteChangedEventArgs (p0, p1));
		}
		
		/// <summary>
		/// Pairing changes carry an SDKError just as connection changes do, passed through
		/// unchanged.
		/// </summary>
		public void HearingAidPairingStateChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Com.Belmerex.Sdk.Modules.PairingState p1, Com.Belmerex.Sdk.Modules.SDKError p2)
		{
			var handler = HearingAidPairingStateChangedHandler;
			if (handler != null)
				handler (this.sender, new HearingAidPairingStateChangedEventArgs (p0, p1, p2));
		}
		
		/// <summary>
		/// The program list reference goes into the event data as is, without copying.
		/// </summary>
		public void HearingAidProgramListChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, System.Collections.Generic.IList<Com.Belmerex.Sdk.Modules.HearingAidProgram> p1)
		{
			var handler = HearingAidProgramListChangedHandler;
			if (handler != null)
				handler (this.sender, new HearingAidProgramListChangedEventArgs (p0, p1));
		}
		
		public void HearingAidStreamingMuteChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Java.Lang.Boolean p1)
		{
			var handler = HearingAidStreamingMuteChangedHandler;
			if (handler != null)
				handler (this.sender, new HearingAidStreamingMuteChangedEventArgs (p0, p1));
		}
		
		/// <summary>
		/// StreamingState comes from the Blegenericmodule models namespace, unlike the other state
		/// types, which come from Sdk.Modules.
		/// </summary>
		public void HearingAidStreamingStateChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Com.Belmerex.Blegenericmodule.Models.StreamingState p1, Com.Belmerex.Sdk.Modules.SDKError p2)
		{
			var handler = HearingAidStreamingStateChangedHandler;
			if (handler != null)
				handler (this.sender, new HearingAidStreamingStateChangedEventArgs (p0, p1, p2));
		}
		
		public void HearingAidStreamingVolumeChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Java.Lang.Integer p1)
		{
			var handler = HearingAidStreamingVolumeChangedHandler;
			if (handler != null)
				handler (this.sender, new HearingAidStreamingVolumeChangedEventArgs (p0, p1));
		}
		
		/// <summary>
		/// Range changes pass the IntRange reference through unchanged.
		/// </summary>
		public void HearingAidStreamingVolumeRangeChanged (Com.Belmerex.Sdk.Modules.HearingAid p0, Com.Belmerex.Sdk.Modules.IntRange p1)
		{
			var handler = HearingAidStreamingVolumeRangeChangedHandler;
			if (handler != null)
				handler (this.sender, new HearingAidStreamingVolumeRangeChangedEventArgs (p0, p1));
		}
		
		/// <summary>
		/// Raises the event with a Java Boolean that is handed on without conversion.
		/// </summary>
		public void UptimeSinceLastFittingSupportDetermined (Com.Belmerex.Sdk.Modules.HearingAid p0, Java.Lang.Boolean p1)
		{
			var handler = UptimeSinceLastFittingSupportDeterminedHandler;
			if (handler != null)
				handler (this.sender, new UptimeSinceLastFittingSupportDeterminedEventArgs (p0, p1));
		}

		/// <summary>
		/// Returns true only when all thirteen handler fields are null; value itself must not be
		/// null, or the first field access throws NullReferenceException.
		/// </summary>
		internal static bool __IsEmpty (IHearingAidListenerImplementor value)
		{
			return value.HearingAidActiveProgramChangedHandler == null
				&& value.HearingAidBatteryLevelChangedHandler == null
				&& value.HearingAidConnectionStateChangedHandler == null
				&& value.HearingAidMainVolumeChangedHandler == null
				&& value.HearingAidMainVolumeRangeChangedHandler == null
				&& value.HearingAidMicMuteChangedHandler == null
				&& value.HearingAidPairingStateChangedHandler == null
				&& value.HearingAidProgramListChangedHandler == null
				&& value.HearingAidStreamingMuteChangedHandler == null
				&& value.HearingAidStreamingStateChangedHandler == null
				&& value.HearingAidStreamingVolumeChangedHandler == null
				&& value.HearingAidStreamingVolumeRangeChangedHandler == null
				&& value.UptimeSinceLastFittingSupportDeterminedHandler == null;
		}
	}
}
