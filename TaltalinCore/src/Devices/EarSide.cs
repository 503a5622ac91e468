namespace Taltalin.Core.Devices
{
	/// <summary>
	/// Lateral side of the body
	/// </summary>
	public enum EarSide
	{
		/// <summary>
		/// Left ear. Is the left hearing aid, connected or not connected
		/// </summary>
		Left,
		/// <summary>
		/// Right ear. Is the right hearing aid, connected or not connected
		/// </summary>
		Right,
		/// <summary>
		/// Unknwon ear side, wrong configuration
		/// </summary>
		Unknown,
		/// <summary>
		/// No side set.
		/// </summary>
		None,
	}
}
