/*
 * Builds a tinnitus write with command id 3 for TaltalinHi. The value arrives already inverted by
 * the factory, as 15 minus the requested level, so a level of 3 is sent as 12.
 */
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
    public class TinnitusCommand : BleCommand
    {
        public TinnitusCommand(byte value) : base(value)
        {
            CommandId = 5;
			Classifier = EnumCommandClassifier.TinnitusCommand;
			ServiceUuid = Configuration.Services.TaltalinHi;
            CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
            Operation = EnumBleOperation.Write;
        }

        /// <summary>
        /// Same command as above, with the ear side passed to the base for the case where the sides
        /// are not paired.
        /// </summary>
        public TinnitusCommand(byte value, EnumEarSide hiSide) : base(value, hiSide)
        {
            CommandId = 5;
			Classifier = EnumCommandClassifier.TinnitusCommand;
			ServiceUuid = Configuration.Services.TaltalinHi;
            CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
            Operation = EnumBleOperation.Write;
        }
    }
}
