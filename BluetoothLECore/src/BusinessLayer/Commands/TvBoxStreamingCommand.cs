/*
 * Builds a one-byte TV box streaming write with command id 1, storing the value in Value1 directly
 * after the base call.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
	public class TvBoxStreamingCommand : BleCommand
	{
		public TvBoxStreamingCommand(byte value) : base(value)
		{
			CommandId = 1;
			Value1 = value;
			Classifier = EnumCommandClassifier.TvBoxStreaming;
			ServiceUuid = Configuration.Services.TaltalinHi;
			CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
			Operation = EnumBleOperation.Write;
		}
	}
}
