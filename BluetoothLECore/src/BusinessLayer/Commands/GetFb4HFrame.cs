/*
 * Builds a one-byte write for one ear side with command id 9 under the RfOpMode classifier, sent
 * to the TaltalinHi advanced control characteristic like the config frame request.
 */
using Foundation.Core.BusinessLayer.Configuration;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
    public class GetFb4HFrame : BleCommand
	{
        public GetFb4HFrame(byte value, EnumEarSide hiSide) : base(value, hiSide)
		{
            CommandId = 9;
            Classifier = Foundation.Core.BusinessLayer.Commands.EnumCommandClassifier.RfOpMode;
            ServiceUuid = Configuration.Services.TaltalinHi;
            CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
            Operation = Foundation.Core.BusinessLayer.Commands.EnumBleOperation.Write;
        }
	}
}
