/*
 * Writes a two-byte payload, volume level then mute state, to a characteristic of the TaltalinHi
 * service given as a literal UUID.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
	public class TvBoxVolumeCommand : BleCommand
	{
		private readonly EnumObleMuteState _muteState;
		private readonly byte _volumeLevel;

		public TvBoxVolumeCommand(byte volumeLevel, EnumObleMuteState muteState)
		{
			_volumeLevel = volumeLevel;
			_muteState = muteState;

			ServiceUuid = Configuration.Services.TaltalinHi;
			CharacteristicUuid = "8B820C6D-0F0C-40BB-B422-3770FA72A864";

			Operation = EnumBleOperation.Write;
		}

		/// <summary>
		/// Replaces the base encoding: the payload has no classifier or header byte, only the
		/// stored level and the mute state cast to a byte.
		/// </summary>
		public override byte[] GetCommandString()
		{
			return new[]
			{
				_volumeLevel,
				(byte) _muteState
			};
		}
	}
}
