/*
 * Writes a two-byte payload for one ear side to a service and characteristic given as literal
 * UUIDs rather than taken from the shared configuration.
 */
using Foundation.Core.BusinessLayer.Configuration;

namespace BluetoothLE.Core.BusinessLayer.Commands
{
	public class BondedDeviceAccessCommand : BleCommand
	{
		private readonly byte _bondRequest;
		private readonly byte _deviceHandle;

		public BondedDeviceAccessCommand(byte bondRequest, byte deviceHandle, EnumEarSide hiSide)
			: base(hiSide)
		{
			_bondRequest = bondRequest;
			_deviceHandle = deviceHandle;

			ServiceUuid = "0A23AE62-C4C2-43D1-87B1-E8C83839A063";
			CharacteristicUuid = "6EFAB52E-3002-4764-9430-016CEF4DFC87";

			Operation = Foundation.Core.BusinessLayer.Commands.EnumBleOperation.Write;
		}

		/// <summary>
		/// Overrides the base encoding: the payload holds only the two stored bytes, bond request
		/// first, with no classifier or header byte.
		/// </summary>
		public override byte[] GetCommandString()
		{
			return new[] { _bondRequest, _deviceHandle };
		}
	}
}
