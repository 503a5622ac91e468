/*
 * Builds a five-byte write that turns one system sound on or off, with no trigger, optional ack
 * and no sound indicator, for the TaltalinHi advanced control characteristic.
 */
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
	public class EnableSystemSoundCommand : BleCommand
	{
		public EnableSystemSoundCommand(byte systemSound, byte enable) : base(systemSound, enable)
		{
			CommandId = 6;
			Classifier = EnumCommandClassifier.EnableSystemSound;

			// These are set after the base constructor so that the packing below puts enable in
			// bit 0 and the sound number above it.
			Value1 = enable;
			Value2 = systemSound;
			Value3 = Value4 = Value5 = Value6 = 0;

			Trigger = EnumTrigger.Optional;
			Ack = EnumAck.Optional;
			SoundIndicator = SoundIndicator.NoSound;

			ServiceUuid = Configuration.Services.TaltalinHi;
			CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;

			Operation = EnumBleOperation.Write;
		}

		/// <summary>
		/// Same layout as the cross volume command: the third and fourth bytes carry only
		/// SoundIndicator, and systemSound 2 with enable 1 gives a last byte of 0x05.
		/// </summary>
		public override byte[] GetCommandString()
		{
			return new[]
			{
                (byte)Classifier,
				(byte)((byte)Trigger | (byte)Ack | CommandId),
				(byte)((byte)SoundIndicator << 7 | Value6 << 3 | Value5),
				(byte)(Value4 << 4 | Value3),
				(byte)(Value2 << 1 | Value1)
			};
		}
	}
}
