using System;
using System.Linq;
using Common;

namespace BLE.HI
{
	/// <summary>
	/// Critical algorithm enabled status is configured by 1 status bits per program.
	/// 
	/// RSS renders protected program to the fitting, therefore it is necessary to have a flag on HI
	/// to indicate whether HI uses critical algorithm.
	/// 
	/// 11 programs meaning 22 bytes.
	/// 
	/// GNHI_USE_TSG_BIT  	 = 0x0001,
	/// GNHI_SATISFY_BIT     = 0x0002,
	/// GNHI_FREQ_LOWER_BIT	 = 0x0004,
	/// GNHI_E2VS_BIT        = 0x0008,
	/// GNHI_PROG_DELAY_BIT  = 0x0010,
	/// GNHI_IPHONE_BIT      = 0x0020,
	/// GNHI_E2PS_BIT        = 0x0040
	/// GNHI_EX_BW_BIT       = 0x0080
	///
	/// Characteristic is READABLE
	/// 
	/// UUID: 78e0ff21-5c70-406a-81a3-ff901b54aa94
	/// </summary>
	public class GNCriticalAlgoStatus : PlatformProperty
	{
		const int NB_OF_HI_PROGRAMS = 11;
		const int NB_OF_STATUS_BITS = 8;
		private readonly string[] LABELS_FOR_PROGRAMS = new string[] { "P1", "P2", "P3", "P4", "--", "AP", "SA", "SB", "SC", "IP", "BT" };
		private readonly string[] LABELS_FOR_STATUS_BITS = new string[] { "TSG", "SAT", "FRQ", "E2V", "TIM", "GAI", "E2P", "EXB" };

		/// <summary>
		/// Each program takes 2 bytes but only the first is decoded, so just 8 status bits are
		/// used; program 3 reads byte 6. Any data length other than 22, or an index of 11 or more,
		/// gives all bits clear.
		/// </summary>
		public BitVector GetCriticalAlgoStatus(byte programIndex)
		{
			if (Data != null && Data.Length == 2 * NB_OF_HI_PROGRAMS && programIndex < NB_OF_HI_PROGRAMS)
				return new BitVector(Data.Skip(programIndex * 2).Take(1).ToArray(), NB_OF_STATUS_BITS, LABELS_FOR_STATUS_BITS);
			return new BitVector(NB_OF_STATUS_BITS, LABELS_FOR_STATUS_BITS);
		}

		/// <summary>
		/// The bit indexes in the getters below follow the order of LABELS_FOR_STATUS_BITS.
		/// </summary>
		public bool GetTSGEnabled(byte programIndex)
		{
			return GetCriticalAlgoStatus(programIndex)[0];
		}

		public bool GetSatisfyEnabled(byte programIndex)
		{
			return GetCriticalAlgoStatus(programIndex)[1];
		}

		public bool GetFrequencyLoweringEnabled(byte programIndex)
		{
			return GetCriticalAlgoStatus(programIndex)[2];
		}

		public bool GetE2EVolumeSyncEnabled(byte programIndex)
		{
			return GetCriticalAlgoStatus(programIndex)[3];
		}

		public bool GetTimerEnabled(byte programIndex)
		{
			return GetCriticalAlgoStatus(programIndex)[4];
		}

		public bool GetIPhoneGainHandlerEnabled(byte programIndex)
		{
			return GetCriticalAlgoStatus(programIndex)[5];
		}

		public bool GetE2EProgramSyncEnabled(byte programIndex)
		{
			return GetCriticalAlgoStatus(programIndex)[6];
		}

		public bool GetExtendedBandwidthEnabled(byte programIndex)
		{
			return GetCriticalAlgoStatus(programIndex)[7];
		}

		private string FormatCriticalAlgoStatus(byte programIndex)
		{
			return String.Format("{0}:{1}",
			                     LABELS_FOR_PROGRAMS[programIndex],
			                     GetCriticalAlgoStatus(programIndex).ToString().Split('\n')[1]);
		}

		public override string ToString()
		{
			var sb = new System.Text.StringBuilder();
			sb.Append("    ");
			for (byte i = 0; i < NB_OF_STATUS_BITS; i++)
			{
				sb.Append(LABELS_FOR_STATUS_BITS[i]);
				if (i < NB_OF_STATUS_BITS - 1)
					sb.Append(" ");
			}
			sb.Append("\n");
			for (byte i = 0; i < NB_OF_HI_PROGRAMS; i++)
			{
				sb.Append(FormatCriticalAlgoStatus(i));
				if (i < NB_OF_HI_PROGRAMS - 1)
					sb.Append("\n");
			}
			return sb.ToString();
		}
	}
}
