/*
 * Builds a one-byte write command with command id 1 and the Aad classifier for the advanced
 * control characteristic of the TaltalinHi service.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
	public class AadCommand : BleCommand
	{
		public AadCommand(byte value)
			: base(value)
		{
			CommandId = 1;
			Classifier = EnumCommandClassifier.Aad;
			ServiceUuid = Configuration.Services.TaltalinHi;
			CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
			Operation = EnumBleOperation.Write;
		}

	}
}
