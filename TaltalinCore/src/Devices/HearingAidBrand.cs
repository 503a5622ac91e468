namespace Taltalin.Core.Devices
{
	/// <summary>
	/// Represents the brand of an hearing aid
	/// </summary>
	public enum HearingAidBrand
	{
		/// <summary>
		/// No hearing aid or brand was found. Caused ba a missing hearing aid
		/// </summary>
		None,
		/// <summary>
		/// Unknown hearing aid
		/// </summary>
		Unknown,
		/// <summary>
		/// Converter.ConvertToHearingAidBrand produces SyleVo and Telriria from the matching
		/// Foundation brand values.
		/// </summary>
		SyleVo,
		Telriria,
		// The names the SDK layer uses for the same brands.
		SYLEDOR = SyleVo,
		BRIVIVIA = Telriria,
		UNKNOWN = Unknown,
	}
}
