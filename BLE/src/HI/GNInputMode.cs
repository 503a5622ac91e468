/*
 * Holds one input-mode byte per program and formats them with program labels. GetInputMode returns
 * 0 for an index beyond the value's end.
 */
using System;
using Common;
using System.Linq;
using System.Text;

namespace BLE.HI
{
	/// <summary>
	/// The general input mode per program.
	/// 
	/// Length = 11 bytes
	/// </summary>
	public class GNInputMode : PlatformProperty
	{
		const int NB_OF_HI_PROGRAMS = 11;
		private readonly string[] LABELS_FOR_PROGRAMS = new string[] { "P1", "P2", "P3", "P4", "--", "AP", "SA", "SB", "SC", "IP", "BT" };
		private readonly string[] LABELS_FOR_PROGRAMS_D = new string[] { "P1", "P2", "P3", "P4", "--", "AP", "SA", "SB", "SC" };

		public byte[] GetInputModes()
		{
			return Data;
		}

		public byte GetInputMode(byte programIndex)
		{
			if (Data != null && programIndex < Data.Length)
				return Data[programIndex];
			return 0;
		}

		private string FormatInputMode(byte programIndex, string[] labels)
		{
			var inputMode = GetInputMode(programIndex);
			return String.Format("{0}:{1,3}", labels[programIndex], inputMode.ToString());
		}

		public override string ToString()
		{
			var sb = new StringBuilder();
			// Interfaces ordered before Dooku1 use the 11-label set, and later ones use the
			// 9-label set without IP and BT.
			var labels =
				platform.InterfaceType < HIInterfaceType.Dooku1 ? LABELS_FOR_PROGRAMS : LABELS_FOR_PROGRAMS_D;
			for (byte i = 0; i < labels.Length; i++)
			{
				sb.Append(FormatInputMode(i, labels));
				// Breaks after P4, AP and SC group the programs, and other entries are separated
				// by two spaces. Index 10 ends the text, and with nine labels the text ends in a
				// line break.
				if (i == 3 || i == 5 || i == 8)
					sb.Append("\n");
				else if (i < 10)
					sb.Append("  ");
			}
			return sb.ToString();
		}
	}
}
