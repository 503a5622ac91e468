/*
 * Event data for a HearingAid, its ConnectionState and an SDKError, each assigned once in the
 * constructor and exposed read-only as P0, P1 and P2.
 */
using System;

namespace Com.Belmerex.Sdk.Listeners
{
	public class HearingAidConnectionStateChangedEventArgs : EventArgs
	{
		private Com.Belmerex.Sdk.Modules.HearingAid p0;
		private Com.Belmerex.Sdk.Modules.ConnectionState p1;
		/// <summary>
		/// Stored as given with no null check; P2 returns this same reference.
		/// </summary>
		private Com.Belmerex.Sdk.Modules.SDKError p2;

		public HearingAidConnectionStateChangedEventArgs (Com.Belmerex.Sdk.Modules.HearingAid p0, Com.Belmerex.Sdk.Modules.ConnectionState p1, Com.Belmerex.Sdk.Modules.SDKError p2)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
		}

		public Com.Belmerex.Sdk.Modules.HearingAid P0 {
			get { return p0; }
		}
		
		public Com.Belmerex.Sdk.Modules.ConnectionState P1 {
			get { return p1; }
		}
		
		public Com.Belmerex.Sdk.Modules.SDKError P2 {
			get { return p2; }
		}
	}
}
