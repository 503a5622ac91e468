/*
 * Builds a loudness write with command id 7 under the EnableSystemSound classifier, which
 * EnableSystemSoundCommand also uses with id 6. The factory uses the side-less constructor for
 * PairedAcrossSides and the side-specific one otherwise.
 */
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
	public class SystemSoundLoudnessCommand : BleCommand
	{
		public SystemSoundLoudnessCommand(byte value) : base(value)
		{
			CommandId = 7;
			Classifier = EnumCommandClassifier.EnableSystemSound;
			ServiceUuid = Configuration.Services.TaltalinHi;
			CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
			Operation = EnumBleOperation.Write;
		}
				
		/// <summary>
		/// Differs from the side-less constructor only in passing the ear side to the base command.
		/// </summary>
		public SystemSoundLoudnessCommand(byte value, EnumEarSide hiSide) : base(value, hiSide)
		{
			CommandId = 7;
			Classifier = EnumCommandClassifier.EnableSystemSound;
			ServiceUuid = Configuration.Services.TaltalinHi;
			CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
			Operation = EnumBleOperation.Write;
		}
	}
}
