/*
 * Event data pairing a HearingAid with an IntRange; both references are assigned once and returned
 * by P0 and P1 without checks or copies.
 */
using System;

namespace Com.Belmerex.Sdk.Listeners
{
	public class HearingAidStreamingVolumeRangeChangedEventArgs : EventArgs
	{
		private Com.Belmerex.Sdk.Modules.HearingAid p0;
		private Com.Belmerex.Sdk.Modules.IntRange p1;

		public HearingAidStreamingVolumeRangeChangedEventArgs (Com.Belmerex.Sdk.Modules.HearingAid p0, Com.Belmerex.Sdk.Modules.IntRange p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		public Com.Belmerex.Sdk.Modules.HearingAid P0 {
			get { return p0; }
		}
		
		public Com.Belmerex.Sdk.Modules.IntRange P1 {
			get { return p1; }
		}
	}
}
