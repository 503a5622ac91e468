/*
 * Maps an RF on/off request to its code: 0 turns RF off, and 1 or any other value turns it on.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace Acoustic.Core.BusinessLayer.Commands
{
	public class RfOpModeCommand : AcousticCommand
	{
		public RfOpModeCommand(byte value)
		{
			Value = value;
			CommandId = 2; 
			Classifier = EnumCommandClassifier.RfOnOff; 
		}

		public override byte GetAcousticValue(byte value)
		{
			CommandEnum action;

			switch (value)
			{
				case 0:
					action = CommandEnum.UctRfOff;
					break;
				case 1:
					action = CommandEnum.UctRfOn;
					break;
				default:
					action = CommandEnum.UctRfOn;
					break;
			}

			return (byte)action;
		}
	}
}
