/*
 * Reads vent configuration, tube length and dome size from bytes 0, 1 and 2.
 */
namespace BLE.HI
{
	/// <summary>
	/// Max Length: 3 bytes
	/// Idx 0: V-Code
	/// Idx 1: Tube Length
	/// Idx 2: Dome Size
	/// </summary>
	public class GNEarPieceConfiguration : PlatformProperty
	{
		public int GetVentConfiguration()
		{
			// Each getter needs exactly three bytes, so a shorter or longer value makes all three
			// return 0.
			if (Data != null && Data.Length == 3)
				return Data[0];
			return 0;
		}
			
		public int GetTubeLength()
		{
			if (Data != null && Data.Length == 3)
				return Data[1];
			return 0;
		}

		public int GetDomeSize()
		{
			if (Data != null && Data.Length == 3)
				return Data[2];
			return 0;
		}

		public override string ToString()
		{
			return string.Format("Vent Configuration: {0,3}\nTube Length       : {1,3}\nDome Size         : {2,3}",
								GetVentConfiguration(),
								GetTubeLength(),
								GetDomeSize());
		}
	}
}
