/*
 * Builds a one-byte write for one ear side with command id 8 under the RfOpMode classifier, which
 * it shares with the RF commands and differs from them only by command id.
 */
using Foundation.Core.BusinessLayer.Configuration;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
	public class GetConfigFrameCommand : BleCommand
	{
		public GetConfigFrameCommand(byte value, EnumEarSide hiSide) : base(value, hiSide)
		{
			CommandId = 8;
			Classifier = Foundation.Core.BusinessLayer.Commands.EnumCommandClassifier.RfOpMode;
			ServiceUuid = Configuration.Services.TaltalinHi;
			CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
			Operation = Foundation.Core.BusinessLayer.Commands.EnumBleOperation.Write;
		}
	}
}
