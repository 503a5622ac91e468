/*
 * Carries one IHearingAidController as event data, stored unchanged by the constructor; P0 returns
 * it without any null check.
 */
using System;

namespace Com.Belmerex.Sdk.Listeners
{
	public class ControllerActivatedEventArgs : EventArgs
	{
		private Com.Belmerex.Blegenericmodule.Ble.IHearingAidController p0;

		public ControllerActivatedEventArgs (Com.Belmerex.Blegenericmodule.Ble.IHearingAidController p0)
		{
			this.p0 = p0;
		}

		public Com.Belmerex.Blegenericmodule.Ble.IHearingAidController P0 {
			get { return p0; }
		}
	}
}
