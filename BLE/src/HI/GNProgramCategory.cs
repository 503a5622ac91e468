using System;
using System.Threading.Tasks;

namespace BLE.HI
{
	/// <summary>
	/// This characteristic provides the remote side a program category.
	/// The most used program category and defined is:
	///
	/// Program Category 0 - Basic 		(Default)
	/// Program Category 1 - Noise Canceling	
	/// Program Category 2 - DT
	/// Program Category 3 - FM/HIP
	/// Program Category 4 - Noise Reduction	(REAR)
	/// Program Category 5 - TV
	/// Program Category 6 - Favourites
	/// Program Category 200  - Telecoil
	/// Program Category 201 - SAS/BTB Streaming
	/// Program Category 202 - TV/Music
	/// Program Category 255 - DAI/TSG
	///
	/// 	The HI should react on PC 0,200,201,202 and 255 in appropriate manner.
	/// 	All other program categories not to be interpreted as Telecoil or DAI/TSG.
	/// 	
	///  Length = 1 byte
	/// </summary>
	public class GNProgramCategory : PlatformProperty
	{
		public byte GetProgramCategory()
		{
			if (Data != null && Data.Length > 0)
				return Data[0];
			return 0;
		}

		public async Task<int> ReadProgramCategory() 
		{
			await Read();
			return GetProgramCategory();
		}

		public override string ToString()
		{
			string type = "";
			// Only categories 1, 200, 201 and 255 get names; 1 is shown as "No Device", which
			// differs from the list above.
			switch(GetProgramCategory()) {
				case 1: type = "No Device"; break;
				case 200: type = "Telecoil"; break;
				case 201: type = "SAS/BTB Streaming"; break;
				case 255: type = "DAI/TSG"; break;
				default: type = "Unknown"; break;
			}
			return GetProgramCategory().ToString() + " - " + type;
		}
	}

}
