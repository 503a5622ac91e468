/*
 * Builds a one-byte write command with command id 1 and the power-on delay classifier for the
 * TaltalinHi advanced control characteristic.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
    public class PowerOnDelayCommand : BleCommand
    {
        public PowerOnDelayCommand(byte value) : base(value)
        {
            CommandId = 1;
			Classifier = EnumCommandClassifier.PowerOnDelay;
			ServiceUuid = Configuration.Services.TaltalinHi;
            CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
            Operation = EnumBleOperation.Write;
        }
    }
}
