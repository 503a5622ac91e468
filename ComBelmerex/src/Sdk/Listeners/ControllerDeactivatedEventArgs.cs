/*
 * Immutable event data pairing an IHearingAidController with an SDKError; the constructor stores
 * both references as given, without null checks, and P0 and P1 return them.
 */
using System;

namespace Com.Belmerex.Sdk.Listeners
{
	public class ControllerDeactivatedEventArgs : EventArgs
	{
		private Com.Belmerex.Blegenericmodule.Ble.IHearingAidController p0;
		private Com.Belmerex.Sdk.Modules.SDKError p1;

		public ControllerDeactivatedEventArgs (Com.Belmerex.Blegenericmodule.Ble.IHearingAidController p0, Com.Belmerex.Sdk.Modules.SDKError p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		public Com.Belmerex.Blegenericmodule.Ble.IHearingAidController P0 {
			get { return p0; }
		}
		
		public Com.Belmerex.Sdk.Modules.SDKError P1 {
			get { return p1; }
		}
	}
}
