/*
 * Lets Java comparisons reach the typed CompareTo overload by casting the incoming object to
 * HearingAidProgram.
 */
using System;
using Android.Runtime;

namespace Com.Belmerex.Blegenericmodule.Ble {
	public partial class HearingAidProgram : Java.Lang.Object, Java.Lang.IComparable {
		public int CompareTo (Java.Lang.Object o) {
			return CompareTo ((HearingAidProgram)o);
		}

		public HearingAidProgram () {
		}
	}
}
