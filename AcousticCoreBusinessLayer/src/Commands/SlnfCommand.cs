/*
 * Picks a fixed acoustic value by CommandId and ignores the argument: ids 2, 5, 6, 7 and 8 give
 * 71, 74, 75, 76 and 77.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace Acoustic.Core.BusinessLayer.Commands
{
	public class SlnfCommand : AcousticCommand
	{
		public SlnfCommand(byte cmdId)
		{
			Classifier = EnumCommandClassifier.Slnf;
			CommandId = cmdId;
		}

		public override byte GetAcousticValue(byte value)
		{
			switch (CommandId)
			{
				case 5:
					value = 74;
					break;
				case 6:
					value = 75;
					break;
				case 7:
					value = 76;
					break;
				case 8:
					value = 77;
					break;
				case 2:
					value = 71;
					break;
			}

			// Any other CommandId returns the argument unchanged.
			return value;
		}
	}
}
