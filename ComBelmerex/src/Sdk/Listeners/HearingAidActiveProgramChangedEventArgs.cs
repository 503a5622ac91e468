/*
 * Event data holding a HearingAid and a HearingAidProgram; the constructor assigns both once, and
 * the read-only P0 and P1 return them unchanged, null included.
 */
using System;

namespace Com.Belmerex.Sdk.Listeners
{
	public class HearingAidActiveProgramChangedEventArgs : EventArgs
	{
		private Com.Belmerex.Sdk.Modules.HearingAid p0;
		private Com.Belmerex.Sdk.Modules.HearingAidProgram p1;

		public HearingAidActiveProgramChangedEventArgs (Com.Belmerex.Sdk.Modules.HearingAid p0, Com.Belmerex.Sdk.Modules.HearingAidProgram p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		public Com.Belmerex.Sdk.Modules.HearingAid P0 {
			get { return p0; }
		}
		
		public Com.Belmerex.Sdk.Modules.HearingAidProgram P1 {
			get { return p1; }
		}
	}
}
