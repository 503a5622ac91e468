/*
 * Builds a volume write with command id 3 for TaltalinHi. The factory passes an already inverted
 * value, the maximum level minus the requested one, so with a maximum of 12 a level of 4 is sent
 * as 8.
 */
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
    public class VolumeCommand : BleCommand
    {
        public VolumeCommand(byte value) : base(value)
        {
            CommandId = 3;
			Classifier = EnumCommandClassifier.VolumeCommand;
			ServiceUuid = Configuration.Services.TaltalinHi;
            CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
            Operation = EnumBleOperation.Write;
        }

        /// <summary>
        /// Same command as above; the ear side goes to the base constructor and is used when the
        /// sides are not PairedAcrossSides.
        /// </summary>
        public VolumeCommand(byte value, EnumEarSide hiSide) : base(value, hiSide)
        {
            CommandId = 3;
			Classifier = EnumCommandClassifier.VolumeCommand;
			ServiceUuid = Configuration.Services.TaltalinHi;
            CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
            Operation = EnumBleOperation.Write;
        }
    }
}
