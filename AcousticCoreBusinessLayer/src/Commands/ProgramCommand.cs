/*
 * Maps a zero-based program index to its acoustic program code.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace Acoustic.Core.BusinessLayer.Commands
{
	public class ProgramCommand : AcousticCommand
	{
		public ProgramCommand(byte value)
		{
			CommandId = 3;
			Classifier = EnumCommandClassifier.Program;
			Value = value;
		}

		public override byte GetAcousticValue(byte value)
		{
			var action = CommandProgram.UctHpAbs01;

			// The codes are one-based, so 0 gives UctHpAbs01 and 5 gives UctHpAbs06. Any index
			// outside 0 to 5 falls back to UctHpAbs01.
			switch (value)
			{
				case 0:
					action = CommandProgram.UctHpAbs01;
					break;
				case 1:
					action = CommandProgram.UctHpAbs02;
					break;
				case 2:
					action = CommandProgram.UctHpAbs03;
					break;
				case 3:
					action = CommandProgram.UctHpAbs04;
					break;
				case 4:
					action = CommandProgram.UctHpAbs05;
					break;
				case 5:
					action = CommandProgram.UctHpAbs06;
					break;
				default:
					action = CommandProgram.UctHpAbs01;
					break;
			}

			return (byte)action;
		}
	}
}
