namespace BLE.HI
{
	/// <summary>
	/// HI will be ubnlocked when this value match passcode stored in HI.
	/// 
	/// Length = 4 bytes
	/// </summary>
	public class GNPasscode : StringProperty
	{
		public string GetPasscode()
		{
			// Returned as a string, not as 4 raw bytes.
			return GetString();
		}
	}
}
