/*
 * Builds a write to the TaltalinHi advanced control characteristic, packing base-class fields into
 * a five-byte payload.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
	/// <summary>
	/// Shares the EnableSystemSound classifier with id 5 and puts the whole value in the final
	/// byte.
	/// </summary>
	public class PlaySystemSoundCommand : BleCommand
	{
		public PlaySystemSoundCommand(byte value) : base(value)
		{
			// The id is fixed at 5 whatever value is passed in.
			CommandId = 5;
			Classifier = EnumCommandClassifier.EnableSystemSound;
			ServiceUuid = Configuration.Services.TaltalinHi;
			CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;
			Operation = EnumBleOperation.Write;
		}

		public override byte[] GetCommandString()
		{
			// Byte three ORs SoundIndicator into bit 7, Value6 shifted left 3, and Value5; for
			// example 1, 2 and 1 give 0x91. Byte four puts Value4 in the high nibble and Value3 in
			// the low one.
			return new[]
					{
                        (byte)Classifier,
                        (byte)((byte)Trigger | (byte)Ack | CommandId),
                        (byte)((byte)SoundIndicator << 7 | Value6 << 3 | Value5),
                        (byte)(Value4 << 4 | Value3),
                        Value1
                    };
		}
	}
}
