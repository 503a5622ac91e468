namespace Taltalin.Core.Devices
{
	/// <summary>
	/// Bluetooth connected hearing aids are either binural, left and right or monaural
	/// </summary>
	public class HearingSystem
	{
		/// <summary>
		/// The left hearing aid.
		/// </summary>
		public HearingAid LeftHearingAid { get; set; }
		/// <summary>
		/// The right hearing aid.
		/// </summary>
		public HearingAid RightHearingAid { get; set; }

		public HearingSystemConfiguration Configuration { get; set; }

		/// <summary>
		/// Matches by HearingAid.Equals, which means by serial number.
		/// </summary>
		internal bool HasHearingAid(HearingAid hearingAid)
		{
			if (LeftHearingAid != null && LeftHearingAid.Equals(hearingAid))
			{
				return true;
			}
			if (RightHearingAid != null && RightHearingAid.Equals(hearingAid))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true when either side matches and the CoupledState values match. A configuration
		/// that is null on either system makes the result false.
		/// </summary>
		public override bool Equals(object obj)
		{
			HearingSystem hs = obj as HearingSystem;
			if (hs == null)
			{
				return false;
			}
			var left = false;
			var right = false;
			var configuration = false;
			if (hs.Configuration != null && this.Configuration != null)
			{
				configuration = hs.Configuration?.CoupledState == this.Configuration?.CoupledState;
			}
			left = object.Equals(hs.LeftHearingAid, LeftHearingAid);
			right = object.Equals(hs.RightHearingAid, RightHearingAid);
			return (left || right) && configuration;
		}
	}
}
