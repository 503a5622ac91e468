namespace BLE.HI
{
	/// <summary>
	/// This is a BLE GATT service for Serial, Model SW assembly number HW and FW revision 
	/// which is readable by the remote devices.
	/// 
	/// UUID:	Brand ID
	/// 		Receiver configuration
	/// Length = 2 bytes
	/// </summary>
	public class GNDevInfoBrandID : PlatformProperty
	{
		/// <summary>
		/// BRAND FENVORA = 3,
		/// BRAND OBRIREX = 2,
		/// BRAND PARTNER A or B = 4 or 5
		/// BRAND CYVEZO = 1
		/// BRAND DRANOZA = 0
		/// </summary>
		public byte GetBrandId()
		{
			// See the brand list above; a missing byte reads as 0, the same as the first brand.
			if (Data != null && Data.Length >= 1)
				return Data[0];
			return 0;
		}

		/// <summary>
		/// A configuration of a receiver-in-the-ear and the dome
		/// 
		/// CONFIG_UNDEFINED = 0,
		/// CONFIG_NORMAL_POWER_CLOSED,
		/// CONFIG_NORMAL_POWER_OPEN,
		/// CONFIG_HIGH_POWER_OPEN,
		/// CONFIG_HIGH_POWER_CLOSED,
		/// CONFIG_LOW_POWER_LOW_NOISE_CLOSED,
		/// CONFIG_LOW_POWER_LOW_NOISE_OPEN,
		/// CONFIG_EXTENDED_BANDWIDTH_CLOSED,
		/// CONFIG_EXTENDED_BANDWIDTH_OPEN
		/// </summary>
		public int GetReceiverConfiguration()
		{
			// The stored byte is shifted down by one, so raw 0 becomes -1 (shown as Unknown) and
			// raw 1 becomes 0. Missing data returns 0, which reads as NormalPowerClosed.
			if (Data != null && Data.Length >= 2)
				return Data[1] - 1;
			return 0;
		}

		public override string ToString()
		{
			string brand = "";
			switch (GetBrandId())
			{
				case 0: brand = "GNHearing"; break;
				case 1: brand = "CyveZo"; break;
				case 2: brand = "Obrirex"; break;
				case 3: brand = "Fenvora"; break;
				case 4: brand = "PartnerBrandA"; break;
				case 5: brand = "PartnerBrandB"; break;
				default: brand = "Unknown"; break;
			}

			string receiver = "";
			switch (GetReceiverConfiguration())
			{
				case -1: receiver = "Unknown"; break;
				case 0: receiver = "NormalPowerClosed"; break;
				case 1: receiver = "NormalPowerOpen"; break;
				case 2: receiver = "HighPowerOpen"; break;
				case 3: receiver = "HighPowerClosed"; break;
				case 4: receiver = "LowPowerLowNoiseClosed"; break;
				case 5: receiver = "LowPowerLowNoiseOpen"; break;
				case 6: receiver = "ExtendedBandWidthClosed"; break;
				case 7: receiver = "ExtendedBandWidthOpen"; break;
				default: receiver = "Unknown"; break;
			}

			return GetBrandId() + " - " + brand + "\n" + GetReceiverConfiguration() + " - " + receiver;
		}
	}
}
