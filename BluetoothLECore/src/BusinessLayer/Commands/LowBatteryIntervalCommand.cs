/*
 * Builds a one-byte write command with command id 3 and the low battery interval classifier for
 * the TaltalinHi advanced control characteristic.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Commands
{	
	public class LowBatteryIntervalCommand : BleCommand
	{
		public LowBatteryIntervalCommand(byte value) : base(value)
		{
			CommandId = 3;
			Classifier = EnumCommandClassifier.LowBatteryInterval;
			ServiceUuid = Configuration.Services.TaltalinHi;
			CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
			Operation = EnumBleOperation.Write;
		}
	}
}
