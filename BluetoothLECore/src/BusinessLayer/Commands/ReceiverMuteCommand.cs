/*
 * Builds a receiver mute write in which the caller's byte is used as the command id, with zero
 * passed to the base as the value. The factory uses the side-less constructor for
 * PairedAcrossSides and the side-specific one for any other side.
 */
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
	public class ReceiverMuteCommand : BleCommand
	{
		public ReceiverMuteCommand(byte cmdId) : base(cmdId, (byte)0)
		{
			Classifier = EnumCommandClassifier.ReceiverMuteCommand;
			CommandId = cmdId;
            ServiceUuid = Configuration.Services.TaltalinHi;
			CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
			Operation = EnumBleOperation.Write;
		}

		/// <summary>
		/// The ear side replaces the zero value in the base call; every other field matches the
		/// side-less constructor.
		/// </summary>
		public ReceiverMuteCommand(byte cmdId, EnumEarSide hiSide) : base(cmdId, hiSide)
		{
			Classifier = EnumCommandClassifier.ReceiverMuteCommand;
			CommandId = cmdId;
            ServiceUuid = Configuration.Services.TaltalinHi;
			CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
			Operation = EnumBleOperation.Write;
		}
	}
}
