/*
 * Event data for a HearingAid, a StreamingState from the Blegenericmodule models namespace and an
 * SDKError, assigned once in the constructor and exposed as P0, P1 and P2.
 */
using System;

namespace Com.Belmerex.Sdk.Listeners
{
	public class HearingAidStreamingStateChangedEventArgs : EventArgs
	{
		private Com.Belmerex.Sdk.Modules.HearingAid p0;
		private Com.Belmerex.Blegenericmodule.Models.StreamingState p1;
		/// <summary>
		/// Stored without a null check; P2 returns it as given.
		/// </summary>
		private Com.Belmerex.Sdk.Modules.SDKError p2;

		public HearingAidStreamingStateChangedEventArgs (Com.Belmerex.Sdk.Modules.HearingAid p0, Com.Belmerex.Blegenericmodule.Models.StreamingState p1, Com.Belmerex.Sdk.Modules.SDKError p2)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
		}

		public Com.Belmerex.Sdk.Modules.HearingAid P0 {
			get { return p0; }
		}
		
		public Com.Belmerex.Blegenericmodule.Models.StreamingState P1 {
			get { return p1; }
		}
		
		public Com.Belmerex.Sdk.Modules.SDKError P2 {
			get { return p2; }
		}
	}
}
