/*
 * Maps a receiver mute request to a mute or unmute code; the same byte serves as both CommandId
 * and Value.
 */
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;

namespace Acoustic.Core.BusinessLayer.Commands
{
	public class ReceiverMuteCommand : AcousticCommand
	{
		public ReceiverMuteCommand(byte cmdId)
		{
			CommandId = cmdId;
			Classifier = EnumCommandClassifier.ReceiverMute;
			Value = cmdId;
		}

		/// <summary>
		/// Used when one ear side is targeted rather than both.
		/// </summary>
		public ReceiverMuteCommand(byte cmdId, EnumEarSide hiSide)
		{
			CommandId = cmdId;
			Classifier = EnumCommandClassifier.ReceiverMute;
			Value = cmdId;
			HiSide = hiSide;
		}

		public override byte GetAcousticValue(byte value)
		{
			var action = CommandEnum.UctRecMute;

			// Only 1 mutes; 2 and every other value, including 0, unmute.
			switch (value)
			{
				case 1:
					action = CommandEnum.UctRecMute;
					break;
				case 2:
					action = CommandEnum.UctRecUnmute;
					break;
				default:
					action = CommandEnum.UctRecUnmute;
					break;
			}

			return (byte)action;
		}
	}
}
