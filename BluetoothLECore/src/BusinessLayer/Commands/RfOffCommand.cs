/*
 * Builds a write with no value, with command id 11 under the RfOpMode classifier, using the base's
 * parameterless constructor.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
	public class RfOffCommand : BleCommand
	{
		public RfOffCommand()
		{
			CommandId = 11;
			Classifier = EnumCommandClassifier.RfOpMode;
			ServiceUuid = Configuration.Services.TaltalinHi;
			CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
			Operation = EnumBleOperation.Write;
		}
	}
}
