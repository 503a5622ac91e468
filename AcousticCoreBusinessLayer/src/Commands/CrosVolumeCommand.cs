/*
 * Maps a CROS volume level to its acoustic code; the second constructor also records the ear side.
 * CommandId 3 is shared with ProgramCommand, SoundControlCommand and VolumeCommand, and only
 * Classifier differs between them.
 */
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;

namespace Acoustic.Core.BusinessLayer.Commands
{
	public class CrosVolumeCommand : AcousticCommand
	{
		public CrosVolumeCommand(byte value)
		{
			CommandId = 3;
			Classifier = EnumCommandClassifier.CrosVolume;
			Value = value;
		}

		public CrosVolumeCommand(byte value, EnumEarSide hiSide)
		{
			CommandId = 3;
			Classifier = EnumCommandClassifier.CrosVolume;
			Value = value;
			HiSide = hiSide;
		}

		/// <summary>
		/// Levels 0 to 15 map one to one onto CrosVC_Abs_00 to CrosVC_Abs_15, so 7 gives
		/// CrosVC_Abs_07. Any other level, such as 16 or 255, falls back to CrosVC_Abs_00, so the
		/// initial assignment is always overwritten.
		/// </summary>
		public override byte GetAcousticValue(byte value)
		{
			var action = CommandCrosVolume.CrosVC_Abs_00;
			switch (value)
			{
				case 0:
					action = CommandCrosVolume.CrosVC_Abs_00;
					break;
				case 1:
					action = CommandCrosVolume.CrosVC_Abs_01;
					break;
				case 2:
					action = CommandCrosVolume.CrosVC_Abs_02;
					break;
				case 3:
					action = CommandCrosVolume.CrosVC_Abs_03;
					break;
				case 4:
					action = CommandCrosVolume.CrosVC_Abs_04;
					break;
				case 5:
					action = CommandCrosVolume.CrosVC_Abs_05;
					break;
				case 6:
					action = CommandCrosVolume.CrosVC_Abs_06;
					break;
				case 7:
					action = CommandCrosVolume.CrosVC_Abs_07;
					break;
				case 8:
					action = CommandCrosVolume.CrosVC_Abs_08;
					break;
				case 9:
					action = CommandCrosVolume.CrosVC_Abs_09;
					break;
				case 10:
					action = CommandCrosVolume.CrosVC_Abs_10;
					break;
				case 11:
					action = CommandCrosVolume.CrosVC_Abs_11;
					break;
				case 12:
					action = CommandCrosVolume.CrosVC_Abs_12;
					break;
				case 13:
					action = CommandCrosVolume.CrosVC_Abs_13;
					break;
				case 14:
					action = CommandCrosVolume.CrosVC_Abs_14;
					break;
				case 15:
					action = CommandCrosVolume.CrosVC_Abs_15;
					break;
				default:
					action = CommandCrosVolume.CrosVC_Abs_00;
					break;
			}

			return (byte)action;
		}
	}
}
