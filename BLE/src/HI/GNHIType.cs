using Common;

namespace BLE.HI
{
	/// <summary>
	/// HI type characteristic.
	/// This value informs about the type of HI. Values may by updated by HI.
	/// This characteristic gives the opportunity to inform other remote device about the current contacted HI.
	/// 
	/// Length = 2 bytes
	/// </summary>
	public class GNHIType : PlatformProperty
	{
		private const int NB_OF_HI_TYPE_BITS = 2;

		private static readonly string[] LABELS_FOR_TYPES = new string[] { "VA", "PC" };

		/// <summary>
		/// This method returns a BitVector containing all HI types.
		/// 
		/// Bit       : 01   
		/// HIType	  : VA PC
		/// 
		/// The elements of HIType is of type unsigned 32 bit and represent true or false.
		///
		/// Possible variable values:
		///	VAdevice   - Value: VA - True, No VA - False
		///	PCenabled  - Value: PC - True, No PC - False
		/// </summary>
		public BitVector GetHIType()
		{
			// Only two bits are used: bit 0 marks a VA device and bit 1 marks passcode enabled.
			if (Data != null && Data.Length > 0)
				return new BitVector(Data, NB_OF_HI_TYPE_BITS, LABELS_FOR_TYPES);
			return new BitVector(NB_OF_HI_TYPE_BITS, LABELS_FOR_TYPES);
		}

		public bool GetVADevice()
		{
			return GetHIType()[0];
		}

		public bool GetPasscodeEnabled()
		{
			return GetHIType()[1];
		}

		public override string ToString()
		{
			return GetHIType().ToString();
		}
	}
}
