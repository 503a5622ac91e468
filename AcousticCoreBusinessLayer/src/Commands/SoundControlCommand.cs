/*
 * Maps a sound balance step to its acoustic code.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace Acoustic.Core.BusinessLayer.Commands
{
	public class SoundControlCommand : AcousticCommand
	{
		/// <summary>
		/// CommandId 3 is shared with the program, volume and CROS volume commands, and only
		/// Classifier differs. HiSide is not set here; BasicFittingCommand sets it after
		/// construction.
		/// </summary>
		public SoundControlCommand(byte value)
		{
			CommandId = 3;
			Classifier = EnumCommandClassifier.SoundControl;

			Value = value;
		}

		public override byte GetAcousticValue(byte value)
		{
			var action = CommandSoundBalance.UctSbAbs00;

			// Steps 0 to 15 map one to one onto UctSbAbs00 to UctSbAbs15, so 9 gives UctSbAbs09.
			// Any other step, such as 16 or 255, falls back to UctSbAbs00, so the initial
			// assignment is always overwritten.
			switch (value)
			{
				case 0:
					action = CommandSoundBalance.UctSbAbs00;
					break;
				case 1:
					action = CommandSoundBalance.UctSbAbs01;
					break;
				case 2:
					action = CommandSoundBalance.UctSbAbs02;
					break;
				case 3:
					action = CommandSoundBalance.UctSbAbs03;
					break;
				case 4:
					action = CommandSoundBalance.UctSbAbs04;
					break;
				case 5:
					action = CommandSoundBalance.UctSbAbs05;
					break;
				case 6:
					action = CommandSoundBalance.UctSbAbs06;
					break;
				case 7:
					action = CommandSoundBalance.UctSbAbs07;
					break;
				case 8:
					action = CommandSoundBalance.UctSbAbs08;
					break;
				case 9:
					action = CommandSoundBalance.UctSbAbs09;
					break;
				case 10:
					action = CommandSoundBalance.UctSbAbs10;
					break;
				case 11:
					action = CommandSoundBalance.UctSbAbs11;
					break;
				case 12:
					action = CommandSoundBalance.UctSbAbs12;
					break;
				case 13:
					action = CommandSoundBalance.UctSbAbs13;
					break;
				case 14:
					action = CommandSoundBalance.UctSbAbs14;
					break;
				case 15:
					action = CommandSoundBalance.UctSbAbs15;
					break;
				default:
					action = CommandSoundBalance.UctSbAbs00;
					break;
			}

			return (byte)action;
		}
	}
}
