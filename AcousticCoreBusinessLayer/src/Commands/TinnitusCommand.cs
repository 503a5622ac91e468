/*
 * Maps a tinnitus noise level to its acoustic code, either for both ears or, with the second
 * constructor, for one given ear side.
 */
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;

namespace Acoustic.Core.BusinessLayer.Commands
{
	public class TinnitusCommand : AcousticCommand
	{
		/// <summary>
		/// CommandFactory passes 15 minus the requested level, so a request of 0 arrives here as
		/// 15. CommandId 5 is also used by IZoomCommand.
		/// </summary>
		public TinnitusCommand(byte value)
		{
			CommandId = 5;
			Classifier = EnumCommandClassifier.Tinnitus;
			Value = value;
		}

		public TinnitusCommand(byte value, EnumEarSide hiSide)
		{
			CommandId = 5;
			Classifier = EnumCommandClassifier.Tinnitus;
			Value = value;
			HiSide = hiSide;
		}

		public override byte GetAcousticValue(byte value)
		{
			var action = CommandTinnitus.UctTinVolAbs00;

			// Levels 0 to 15 map one to one onto UctTinVolAbs00 to UctTinVolAbs15, so 12 gives
			// UctTinVolAbs12. Any other level, such as 255 from a wrapped inversion, falls back to
			// UctTinVolAbs00.
			switch (value)
			{
				case 0:
					action = CommandTinnitus.UctTinVolAbs00;
					break;
				case 1:
					action = CommandTinnitus.UctTinVolAbs01;
					break;
				case 2:
					action = CommandTinnitus.UctTinVolAbs02;
					break;
				case 3:
					action = CommandTinnitus.UctTinVolAbs03;
					break;
				case 4:
					action = CommandTinnitus.UctTinVolAbs04;
					break;
				case 5:
					action = CommandTinnitus.UctTinVolAbs05;
					break;
				case 6:
					action = CommandTinnitus.UctTinVolAbs06;
					break;
				case 7:
					action = CommandTinnitus.UctTinVolAbs07;
					break;
				case 8:
					action = CommandTinnitus.UctTinVolAbs08;
					break;
				case 9:
					action = CommandTinnitus.UctTinVolAbs09;
					break;
				case 10:
					action = CommandTinnitus.UctTinVolAbs10;
					break;
				case 11:
					action = CommandTinnitus.UctTinVolAbs11;
					break;
				case 12:
					action = CommandTinnitus.UctTinVolAbs12;
					break;
				case 13:
					action = CommandTinnitus.UctTinVolAbs13;
					break;
				case 14:
					action = CommandTinnitus.UctTinVolAbs14;
					break;
				case 15:
					action = CommandTinnitus.UctTinVolAbs15;
					break;
				default:
					action = CommandTinnitus.UctTinVolAbs00;
					break;
			}

			return (byte)action;
		}
	}
}
