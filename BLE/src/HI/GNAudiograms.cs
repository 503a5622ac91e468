using System;

namespace BLE.HI
{
	/// <summary>
	/// 2 Databases
	/// 
	/// Max Length is 194 bytes 
	/// - 2 databases could be pushed which ensure backward compatibility with old generation products (EvoIIX).
	/// 
	/// Header:
	/// 	- uint8		NumAudiograms
	/// Repeated:
	/// 	- uint8		Length LSB
	/// 	- uint8		Length MSB
	/// 	- uint8		Index
	/// 	- uint8		Profile Data
	/// 					(0 : Single 1 : B Profile, 2 : Tight B Profile)		
	/// 	- uint8[]	Data
	/// 
	/// 16:CRC
	/// </summary>
	public class GNAudiograms : ByteArrayProperty
	{
		/// <summary>
		/// The header and repeated records described above are not parsed; the raw bytes are
		/// returned through GetByteArray.
		/// </summary>
		public string GetAudiograms() 
		{
			return GetByteArray();
		}
	}
}
