/*
 * Builds a one-byte write command with command id 3 and the sound control classifier for the
 * TaltalinHi advanced control characteristic.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
    public class SoundControlCommand : BleCommand
    {
        public SoundControlCommand(byte value) : base(value)
        {
            CommandId = 3;
			Classifier = EnumCommandClassifier.SoundControl;
			ServiceUuid = Configuration.Services.TaltalinHi;
            CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
            Operation = EnumBleOperation.Write;
        }
    }
}
