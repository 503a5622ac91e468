/*
 * Builds a one-byte write under the TvBoxStreaming classifier with command id 2, between TV box
 * streaming (1) and phone clip remote mic (3).
 */
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
    public class NeleCommand : BleCommand
    {

        public NeleCommand(byte value) : base(value)
        {
            CommandId = 2;
			Classifier = EnumCommandClassifier.TvBoxStreaming;
			ServiceUuid = Configuration.Services.TaltalinHi;
            CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
            Operation = EnumBleOperation.Write;
        }
    }
}
