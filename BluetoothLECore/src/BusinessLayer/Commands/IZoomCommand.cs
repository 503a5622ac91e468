/*
 * Builds a one-byte write command with command id 5 and the IZoom classifier for the advanced
 * control characteristic of the TaltalinHi service.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
    public class IZoomCommand : BleCommand
    {
        public IZoomCommand(byte value) : base(value)
        {
            CommandId = 5;
            Classifier = EnumCommandClassifier.IZoom;
			ServiceUuid = Configuration.Services.TaltalinHi;
            CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
            Operation = EnumBleOperation.Write;
        }
    }
}
