/*
 * Maps a volume step to its acoustic code, either for both ears or, with the second constructor,
 * for one given ear side.
 */
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;

namespace Acoustic.Core.BusinessLayer.Commands
{
	public class VolumeCommand : AcousticCommand
	{
		/// <summary>
		/// Standalone volume commands from CommandFactory arrive as 15 minus the requested step,
		/// while BasicFittingCommand passes its volume as given.
		/// </summary>
		public VolumeCommand(byte value)
		{
			CommandId = 3;
			Classifier = EnumCommandClassifier.Volume;
			Value = value;
		}

		public VolumeCommand(byte value, EnumEarSide hiSide)
		{
			CommandId = 3;
			Classifier = EnumCommandClassifier.Volume;
			Value = value;
			HiSide = hiSide;
		}

		public override byte GetAcousticValue(byte value)
		{
			var action = CommandVolume.UctVolAbs00;

			// Steps 0 to 15 map one to one onto UctVolAbs00 to UctVolAbs15, so 4 gives
			// UctVolAbs04. Any other step, such as 255 from a wrapped inversion, falls back to
			// UctVolAbs00.
			switch (value)
			{
				case 0:
					action = CommandVolume.UctVolAbs00;
					break;
				case 1:
					action = CommandVolume.UctVolAbs01;
					break;
				case 2:
					action = CommandVolume.UctVolAbs02;
					break;
				case 3:
					action = CommandVolume.UctVolAbs03;
					break;
				case 4:
					action = CommandVolume.UctVolAbs04;
					break;
				case 5:
					action = CommandVolume.UctVolAbs05;
					break;
				case 6:
					action = CommandVolume.UctVolAbs06;
					break;
				case 7:
					action = CommandVolume.UctVolAbs07;
					break;
				case 8:
					action = CommandVolume.UctVolAbs08;
					break;
				case 9:
					action = CommandVolume.UctVolAbs09;
					break;
				case 10:
					action = CommandVolume.UctVolAbs10;
					break;
				case 11:
					action = CommandVolume.UctVolAbs11;
					break;
				case 12:
					action = CommandVolume.UctVolAbs12;
					break;
				case 13:
					action = CommandVolume.UctVolAbs13;
					break;
				case 14:
					action = CommandVolume.UctVolAbs14;
					break;
				case 15:
					action = CommandVolume.UctVolAbs15;
					break;
				default:
					action = CommandVolume.UctVolAbs00;
					break;
			}

			return (byte)action;
		}
	}
}
