/*
 * Builds a one-byte program write with command id 3, passing the caller's sound indicator to the
 * base command together with the value.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
    public class ProgramCommand : BleCommand
    {
		public ProgramCommand(byte value, SoundIndicator soundIndicator) : base(value, soundIndicator)
		{
			CommandId = 3;
			Classifier = EnumCommandClassifier.ProgramCommand;
			ServiceUuid = Configuration.Services.TaltalinHi;
			CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
			Operation = EnumBleOperation.Write;
		}
	}
}
