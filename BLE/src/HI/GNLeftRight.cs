namespace BLE.HI
{
	/// <summary>
	/// Identifier of the left or right device .
	/// 
	/// Idx	:  Value
	///  0	:  Left device
	///  1	:  Right device
	///  
	/// Length = 1 byte
	/// </summary>
	public class GNLeftRight : PlatformProperty
	{
		public byte GetSide()
		{
			if (Data != null && Data.Length > 0)
				return Data[0];
			return 0;
		}

		public virtual bool IsLeftSide
		{
			get
			{
				// 0 is left and 1 is right; any other value counts as neither side.
				return GetSide() == 0;
			}
		}

		public virtual bool IsRightSide
		{
			get
			{
				return GetSide() == 1;
			}
		}

		public override string ToString()
		{
			return GetSide().ToString() + " - " + (IsLeftSide ? "Left" : IsRightSide ? "Right" : "Unknown");
		}
	}
}
