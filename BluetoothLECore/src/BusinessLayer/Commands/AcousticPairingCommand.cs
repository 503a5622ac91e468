/*
 * Builds a one-byte write command with command id 1 and the acoustic pairing classifier, addressed
 * to the advanced control characteristic of the TaltalinHi service.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
	public class AcousticPairingCommand : BleCommand
	{
		public AcousticPairingCommand(byte value)
			: base(value)
		{
			CommandId = 1;
			value = (byte) (value & 0x0F);
			Classifier = EnumCommandClassifier.AcousticPairingCommand;
			ServiceUuid = Configuration.Services.TaltalinHi;
			CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
			Operation = EnumBleOperation.Write;
		}
	}
}
