/*
 * Builds a one-byte write under the TvBoxStreaming classifier with command id 3, sent to the
 * TaltalinHi advanced control characteristic.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
	public class PhoneClipRemoteMicCommand : BleCommand
	{
		public PhoneClipRemoteMicCommand(byte value)
			: base(value)
		{
			CommandId = 3;
			Classifier = EnumCommandClassifier.TvBoxStreaming;
			ServiceUuid = Configuration.Services.TaltalinHi;
			CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
			Operation = EnumBleOperation.Write;
		}
	}
}
