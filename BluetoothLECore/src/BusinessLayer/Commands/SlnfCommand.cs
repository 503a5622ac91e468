/*
 * Builds a write under the Slnf classifier whose command id is chosen by the caller; the factory
 * passes the source command's CommandId through.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
	public class SlnfCommand : BleCommand
	{
		public SlnfCommand(byte cmdId, byte value) : base(cmdId, value)
		{
			CommandId = cmdId;
			Classifier = EnumCommandClassifier.Slnf;
			ServiceUuid = Configuration.Services.TaltalinHi;
			CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
			Operation = EnumBleOperation.Write;
		}
	}
}
