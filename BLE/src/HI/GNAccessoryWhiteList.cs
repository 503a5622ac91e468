/*
 * Reads a property payload as a 32-bit mask and exposes one allowed flag per accessory bit. Each
 * flag property calls GetAccessoryWhiteList again and tests one mask, so nothing is cached and a
 * new Data array takes effect at once. ToString prints all ten flags as 0 or 1 in five rows.
 */
using System;

namespace BLE.HI
{
	public class GNAccessoryWhiteList : PlatformProperty
	{
		/// <summary>
		/// Each mask is a single bit. Bits 0x40, 0x200 and 0x400 have no mask and are never
		/// reported.
		/// </summary>
		uint SAS_MASK   = 0x00000001;
		uint SM_MASK    = 0x00000002;
		uint SAS2_MASK  = 0x00000004;
		uint SM2_MASK   = 0x00000008;
		uint SMPRO2_MASK = 0x00000010;
		uint SMMICRO2_MASK = 0x00000020;
		uint BTB_MASK   = 0x00000080;
		uint BTB2_MASK  = 0x00000100;
		uint RC_MASK    = 0x00000800;
		uint RC2_MASK   = 0x00001000;

		public uint GetAccessoryWhiteList ()
		{
			// Only an exact 4-byte payload is decoded; null or any other length gives 0, which
			// makes every flag false. BitConverter uses host byte order, so on a little-endian
			// host the bytes 01 00 00 00 give 1, and only SAS is set.
			if (Data != null && Data.Length == 4) 
			{
						return BitConverter.ToUInt32(Data, 0);
			}

			return 0;
		}

		public bool IsSASAllowed {
			get {
				return (GetAccessoryWhiteList () & SAS_MASK) == SAS_MASK;
			}
		}

		public bool IsSMAllowed {
			get {
				return (GetAccessoryWhiteList () & SM_MASK) == SM_MASK;
			}
		}

		public bool IsSAS2Allowed {
			get {
				return (GetAccessoryWhiteList () & SAS2_MASK) == SAS2_MASK;
			}
		}

		public bool IsSM2Allowed {
			get {
				return (GetAccessoryWhiteList () & SM2_MASK) == SM2_MASK;
			}
		}

		public bool IsSMPro2Allowed {
			get {
				return (GetAccessoryWhiteList () & SMPRO2_MASK) == SMPRO2_MASK;
			}
		}

		public bool IsSMMicro2Allowed {
			get {
				return (GetAccessoryWhiteList () & SMMICRO2_MASK) == SMMICRO2_MASK;
			}
		}

		public bool IsBTBAllowed {
			get {
				return (GetAccessoryWhiteList () & BTB_MASK) == BTB_MASK;
			}
		}

		public bool IsBTB2Allowed {
			get {
				return (GetAccessoryWhiteList () & BTB2_MASK) == BTB2_MASK;
			}
		}

		public bool IsRCAllowed {
			get {
				return (GetAccessoryWhiteList () & RC_MASK) == RC_MASK;
			}
		}

		public bool IsRC2Allowed {
			get {
				return (GetAccessoryWhiteList () & RC2_MASK) == RC2_MASK;
			}
		}

		public override string ToString ()
		{
			return string.Format ("SAS   : {0}   SM    : {1}\nSAS2  : {2}   SM2   : {3}\nSMPRO2: {4}   SMMIC2: {5}\nBTB   : {6}   BTB2  : {7}\nRC    : {8}   RC2   : {9}", Convert.ToByte(IsSASAllowed), Convert.ToByte(IsSMAllowed), Convert.ToByte(IsSAS2Allowed), 
				Convert.ToByte(IsSM2Allowed), Convert.ToByte(IsSMPro2Allowed), Convert.ToByte(IsSMMicro2Allowed), Convert.ToByte(IsBTBAllowed), Convert.ToByte(IsBTB2Allowed), Convert.ToByte(IsRCAllowed), Convert.ToByte(IsRC2Allowed));
		}
	}
}
