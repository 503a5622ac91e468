/*
 * Serves a config file, stored as this characteristic's value, in frames of up to 19 bytes. It
 * answers Read_ConfigFileFrame system commands written to another characteristic. Byte 4 of each
 * request names a frame number. The matching slice, prefixed with that number, is announced
 * through ValueUpdated as a new characteristic object.
 */
using System;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Foundation.Core.BusinessLayer.Logger;
using Foundation.Core.BusinessLayer.CommandHandler;
using Foundation.Core.BusinessLayer.Commands.Built;

namespace BluetoothLE.Core.DeviceMock.Characteristic
{
	internal class MockConfigFileCharacteristic : MockCharacteristicBase
	{
		readonly ICharacteristic _characteristic;
		private readonly int _maxNumberOfFrames;

		private const int MaxFrameLength = 19;

		public MockConfigFileCharacteristic(Guid id, string name, byte[] value, IService service, ICharacteristic characteristic)
			: base(id, name, value, service)
		{
			_characteristic = characteristic;
			_characteristic.ValueUpdated += SendConfigFileFrame;
			// For example, 40 bytes give 40/19+1 = 3 frames of 19, 19 and 2 bytes. A length of 38
			// also gives 3 frames, and frame 2 then carries no data bytes.
			_maxNumberOfFrames = Value.Length/MaxFrameLength + 1; // One additional frame for the rest of the config file
		}

		private void SendConfigFileFrame(object sender, CharacteristicUpdatedEventArgs e)
		{
			var value = e.Characteristic.Value;
			// Byte 0 must hold the read-frame command and byte 1 the System handler; shorter
			// messages and other commands are ignored.
			if (value.Length < 5 || value[1] != (byte) EnumCommandHandler.System || value[0] != (byte) EnumSystemCommand.Read_ConfigFileFrame)
				return;	// Not my command

			var currentFrameNumber = value[4];
			if (currentFrameNumber >= _maxNumberOfFrames)
				return; // Last frame was already sent

			var dataStartNumber = currentFrameNumber > 0 ? (currentFrameNumber * MaxFrameLength) : 0;
			// The last frame takes whatever remains: frame 2 of 40 bytes starts at 38 and copies
			// 2, while frame 1 copies a full 19.
			var dataLength = (currentFrameNumber + 1) * MaxFrameLength >= Value.Length ? Value.Length - dataStartNumber : MaxFrameLength;

			var arrayWithFrameNumber = new byte[dataLength + 1];
			arrayWithFrameNumber[0] = currentFrameNumber;
			Array.ConstrainedCopy(Value, dataStartNumber, arrayWithFrameNumber, 1, dataLength);
			var info = $"Received ConfigframeRequest Command for frame {currentFrameNumber}; Sending {BitConverter.ToString(arrayWithFrameNumber)}";
			Log.Message($"{LogTag} {info}");
			// The frame's constructor subscribes the frame to this characteristic. The next line
			// removes that subscription so the frame object never answers requests itself.
			var frame = new MockConfigFileCharacteristic(Id, Name, arrayWithFrameNumber, Service, this);
			frame._characteristic.ValueUpdated -= frame.SendConfigFileFrame;
			RaiseValueUpdated(frame);
		}
	}
}
