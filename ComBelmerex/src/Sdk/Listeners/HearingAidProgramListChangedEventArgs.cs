/*
 * Event data pairing a HearingAid with an IList of HearingAidProgram; the list reference is
 * stored, not copied, so later changes to that list show through P1.
 */
using System;
using System.Collections.Generic;

namespace Com.Belmerex.Sdk.Listeners
{
	public class HearingAidProgramListChangedEventArgs : EventArgs
	{
		private Com.Belmerex.Sdk.Modules.HearingAid p0;
		private IList<Com.Belmerex.Sdk.Modules.HearingAidProgram> p1;

		public HearingAidProgramListChangedEventArgs (Com.Belmerex.Sdk.Modules.HearingAid p0, IList<Com.Belmerex.Sdk.Modules.HearingAidProgram> p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		public Com.Belmerex.Sdk.Modules.HearingAid P0 {
			get { return p0; }
		}
		
		public IList<Com.Belmerex.Sdk.Modules.HearingAidProgram> P1 {
			get { return p1; }
		}
	}
}
