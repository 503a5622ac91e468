/*
 * Builds a five-byte cross volume write for the TaltalinHi advanced control characteristic,
 * packing an enable flag and a level into the last byte.
 */
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
    internal class CrossVolumeCommand : BleCommand
    {
        public CrossVolumeCommand(byte crossVolume,byte enable) : base(crossVolume,enable)
        {
			CommandId = 3;
			Classifier = EnumCommandClassifier.CrossVolume;

			Value1 = enable;
			Value2 = crossVolume;
			Value3 = Value4 = Value5 = Value6 = 0;

			ServiceUuid = Configuration.Services.TaltalinHi;
            CharacteristicUuid = Configuration.TaltalinHiService.AdvancedControlCommand;

			Operation = EnumBleOperation.Write;
		}

		/// <summary>
		/// The header byte ORs Trigger, Ack and CommandId together, the third byte holds
		/// SoundIndicator in bit 7, and the fourth is zero; the last byte holds the level above the
		/// enable bit, so crossVolume 5 with enable 1 gives 0x0B.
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
