namespace Taltalin.Core.Devices
{
	/// <summary>
	/// Describe if the settings should be coupled from the left hearing aid
	/// to the right, const from the right hearing aid to the left, from left to right,
	/// from right to left or if the hearign system is configured for binaural.
    /// Also describes a non valid hearing aid as unknown.
	/// </summary>
	public enum Coupled
	{
		/// <summary>
		/// The left ear mirrors all hearing programs onto the right hearing aid.
		/// </summary>
		LeftRight,
		/// <summary>
		/// The right ear mirrors all hearing programs onto the left hearing aid.
		/// </summary>
		RightLeft,
		/// <summary>
		/// The binural state means, that each side is configured into its own hearign programs.
		/// </summary>
		Binaural,
        /// <summary>
        /// Not valid hearing system, caused by missing hearing aid
        /// </summary>
        None,
        /// <summary>
        /// Only the left hearing aid is paired.
        /// </summary>
        MonoLeft,
        /// <summary>
        /// Only the right hearing aid is paired.
        /// </summary>
        MonoRight,
        // The names the SDK layer uses for the same states.
        Pair = Binaural,
        Coupled = Binaural,
        LeftEar = MonoLeft,
        RightEar = MonoRight
	}
}
