/*
 * Carries a HearingAid and a Java.Lang.Boolean as event data; the constructor stores both as
 * passed, and P0 and P1 return them unchanged, null included.
 */
using System;

namespace Com.Belmerex.Sdk.Listeners
{
	public class UptimeSinceLastFittingSupportDeterminedEventArgs : EventArgs
	{
		private Com.Belmerex.Sdk.Modules.HearingAid p0;
		private Java.Lang.Boolean p1;

		public UptimeSinceLastFittingSupportDeterminedEventArgs (Com.Belmerex.Sdk.Modules.HearingAid p0, Java.Lang.Boolean p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		public Com.Belmerex.Sdk.Modules.HearingAid P0 {
			get { return p0; }
		}
		
		public Java.Lang.Boolean P1 {
			get { return p1; }
		}
	}
}
