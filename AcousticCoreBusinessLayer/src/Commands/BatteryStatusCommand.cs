/*
 * Maps a battery status request to a beep code: value 0 selects the left beep and 1 the right.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace Acoustic.Core.BusinessLayer.Commands
{
	public class BatteryStatusCommand : AcousticCommand
	{
		public BatteryStatusCommand(byte cmdId)
		{
			CommandId = cmdId;
			Classifier = EnumCommandClassifier.BatteryStatus;
			Value = cmdId;
		}

		public override byte GetAcousticValue(byte value)
		{
			var action = default(CommandEnum);

			switch (value)
			{
				case 0:
					action = CommandEnum.PwmBatStatBeepL;
					break;
				case 1:
					action = CommandEnum.PwmBatStatBeepR;
					break;
			}

			// Any other value keeps default(CommandEnum), which casts to 0.
			return (byte)action;
		}
	}
}
