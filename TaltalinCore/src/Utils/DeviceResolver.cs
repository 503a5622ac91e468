/*
 * Finds a Plugin.BLE device by id in the shared adapter, searching connected, then bonded, then
 * last scanned devices.
 */
using System;
using System.Linq;
using Plugin.BLE.Abstractions.Contracts;
using Taltalin.Core.Bootstrapper;
using Taltalin.Core.Bluetooth.Adapter;

namespace Taltalin.Core.Utils
{
	static class DeviceResolver
	{
		static ExtendedBleAdapter _bleAdapter;

		static DeviceResolver()
		{
			_bleAdapter = TelririaAutofacContainer.Resolve<ExtendedBleAdapter>();
		}

		/// <summary>
		/// Returns the first match from the earliest source that has one, or null when no source
		/// holds the id; a null connected list is skipped.
		/// </summary>
		internal static IDevice ResolvePairedIDeviceForId(Guid id)
		{
			IDevice device = null;

			var connectedDevice = _bleAdapter.GetConnectedDevices();
			if (connectedDevice != null)
			{
				device = connectedDevice.FirstOrDefault(x => x.Id.Equals(id));
			}
			if (device == null)
			{
				device = _bleAdapter.GetBondedDevices().FirstOrDefault(x => x.Id.Equals(id));
			}
			if (device == null)
			{
				device = _bleAdapter.GetLastScannedDevices().FirstOrDefault(x => x.Id.Equals(id));
			}
			return device;
		}
	}
}
