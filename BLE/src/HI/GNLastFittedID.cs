using System;
using System.Threading.Tasks;

namespace BLE.HI
{
	/// <summary>
	/// HI monitor the used of this characteristic. remote device writes a timestamp 
	/// when an update of the complete configuration has been made. 
	/// timestamp must be unique and equal to the timestamp  of the AvailableProgramsVersion.
	/// 
	/// Length = 8 bytes
	/// </summary>
	public class GNLastFittedID : ByteArrayProperty
	{
		public UInt64 GetLastFittedID()
		{
			// Only exactly 8 bytes are decoded; the timestamp and FSW version are both taken from
			// this single value.
			if (Data != null && Data.Length == 8)
				return BitConverter.ToUInt64(Data, 0);
			return 0;
		}

		public uint GetLastFittedIDTimestamp()
		{
			return LastFittedIDUtility.ExtractTimestampFromLastFittedID(GetLastFittedID());
		}

		public string GetLastFittedIDFSWVersion() 
		{
			return LastFittedIDUtility.ExtractFSWVersionFromLastFittedID(GetLastFittedID());
		}

		public async Task SetLastFittedID(UInt64 lastFittedID) 
		{
			await Write(BitConverter.GetBytes(lastFittedID));
		}

		public override string ToString()
		{
			return String.Format("Timestamp  : {0}\nFSW Version: {1}",
								GetLastFittedIDTimestamp(),
								GetLastFittedIDFSWVersion());
		}
	}
}
