namespace BLE.HI
{
	/// <summary>
	/// GNStreamStatus values from HIInterfaceType.Palpatine6 on; connected while Searching (a
	/// channel is being selected) or Streaming.
	/// </summary>
	public enum selectingchannel : ushort
	{
		Idle = 0,
		Searching = 1,
		OutOfRange = 2,
		NotFound = 3,
		Streaming = 4
	}

	/// <summary>
	/// GNStreamStatus values before HIInterfaceType.Palpatine6; connected while Streaming or
	/// Searching.
	/// </summary>
	public enum streaming : ushort
	{
		Streaming = 0,
		Searching = 1,
		OutOfRange = 2,
		NotFound = 3
	}
}
