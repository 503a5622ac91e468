using System;

namespace BLE.HI
{
	/// <summary>
	/// PnP ID of the standard Device Information service, 7 bytes: vendor ID source (1 = Bluetooth
	/// SIG company identifier), vendor ID, product ID and product version (little endian).
	/// </summary>
	public class DevInfoPnPID : PlatformProperty
	{
		private const byte VendorIdSourceBluetoothSIG = 1;
		private const ushort VendorGN = 0x0089;
		private const ushort VendorCochlear = 0x0497;
		private const ushort VendorCBAS = 0x01BB;

		/// <summary>
		/// 0 when the data is missing or not a Bluetooth SIG company identifier.
		/// </summary>
		public ushort GetVendorId()
		{
			if (Data != null && Data.Length >= 3 && Data[0] == VendorIdSourceBluetoothSIG)
				return BitConverter.ToUInt16(Data, 1);
			return 0;
		}

		public bool IsGN {
			get { return GetVendorId() == VendorGN; }
		}

		public bool IsCochlear {
			get { return GetVendorId() == VendorCochlear; }
		}

		/// <summary>
		/// Cochlear's bone anchored solutions.
		/// </summary>
		public bool IsCBAS {
			get { return GetVendorId() == VendorCBAS; }
		}

		public override string ToString()
		{
			return String.Format("0x{0:X4}", GetVendorId());
		}
	}
}
