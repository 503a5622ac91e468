/*
 * Builds a write under the receiver mute classifier; the caller's byte becomes the command id, and
 * zero is passed to the base as the value.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
	public class MicMuteCommand : BleCommand
	{
		public MicMuteCommand(byte cmdId) : base(cmdId, (byte)0)
		{
			Classifier = EnumCommandClassifier.ReceiverMuteCommand;
			CommandId = cmdId;
            ServiceUuid = Configuration.Services.TaltalinHi;
			CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
			Operation = EnumBleOperation.Write;
		}
	}
}
