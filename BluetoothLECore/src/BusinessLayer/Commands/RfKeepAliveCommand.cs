/*
 * Builds a one-byte write with command id 12 under the RfOpMode classifier, for the TaltalinHi
 * advanced control characteristic.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
    public class RfKeepAliveCommand : BleCommand
    {
        public RfKeepAliveCommand(byte value) : base(value)
        {
            CommandId = 12;
			Classifier = EnumCommandClassifier.RfOpMode;
			ServiceUuid = Configuration.Services.TaltalinHi;
			CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
            Operation = EnumBleOperation.Write;
        }
    }
}
