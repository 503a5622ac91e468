/*
 * Decodes the option flags into an 11-bit labelled BitVector, and each getter returns one bit by
 * index. A missing or empty value gives a vector built without data.
 */
using Common;

namespace BLE.HI
{
	/// <summary>
	/// This is a BLE GATT service for Serial, Model SW assembly number HW and FW revision 
	/// which is readable by the remote devices.
	/// 
	/// Length = 2 bytes
	/// </summary>
	public class GNDevInfoOptions : PlatformProperty
	{
		private const int NB_OF_OPTION_BITS = 11;

		/// <summary>
		/// Label k names bit k, the same index each getter reads; the padded three-character labels
		/// keep ToString columns even.
		/// </summary>
		private static readonly string[] LABELS_FOR_OPTIONS = new string[] { "VC ", "PB ", "DAI", "TC ", "PB2", "NAI", "FS ", "HS ", "LP ", "TSG", "AVC" };

		public BitVector GetDevInfoOptions()
		{
			// Any non-empty value is passed whole, and the vector is limited to 11 bits.
			if (Data != null && Data.Length > 0)
				return new BitVector(Data, NB_OF_OPTION_BITS, LABELS_FOR_OPTIONS);
			return new BitVector(NB_OF_OPTION_BITS, LABELS_FOR_OPTIONS);
		}

		public bool GetVC()
		{
			return GetDevInfoOptions()[0];
		}

		public bool GetPB()
		{
			return GetDevInfoOptions()[1];
		}

		public bool GetDAI()
		{
			return GetDevInfoOptions()[2];
		}

		public bool GetTelecoil()
		{
			return GetDevInfoOptions()[3];
		}

		/// <summary>
		/// Bit 4 is the one labelled PB2; GetPB reads bit 1.
		/// </summary>
		public bool GetPushButton()
		{
			return GetDevInfoOptions()[4];
		}

		public bool GetNotAnITE()
		{
			return GetDevInfoOptions()[5];
		}

		public bool GetFullShell()
		{
			return GetDevInfoOptions()[6];
		}

		public bool GetHalfShell()
		{
			return GetDevInfoOptions()[7];
		}

		public bool GetLowProfile()
		{
			return GetDevInfoOptions()[8];
		}

		public bool GetTSG()
		{
			return GetDevInfoOptions()[9];
		}

		public bool GetAnalogVolumeControl()
		{
			return GetDevInfoOptions()[10];
		}

		public override string ToString()
		{
			return GetDevInfoOptions().ToString();
		}
	}

}
