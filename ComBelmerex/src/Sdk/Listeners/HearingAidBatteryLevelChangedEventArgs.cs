/*
 * Pairs a HearingAid with a Java.Lang.Integer as event data; P1 keeps the boxed Java Integer
 * reference as passed, so it is not a C# int and may be null.
 */
using System;

namespace Com.Belmerex.Sdk.Listeners
{
	public class HearingAidBatteryLevelChangedEventArgs : EventArgs
	{
		private Com.Belmerex.Sdk.Modules.HearingAid p0;
		private Java.Lang.Integer p1;

		public HearingAidBatteryLevelChangedEventArgs (Com.Belmerex.Sdk.Modules.HearingAid p0, Java.Lang.Integer p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		public Com.Belmerex.Sdk.Modules.HearingAid P0 {
			get { return p0; }
		}
		
		public Java.Lang.Integer P1 {
			get { return p1; }
		}
	}
}
