/*
 * Treats Data as a network ID: hex text comes from the base class, IsSet is true when any byte is
 * non-zero, and ToLong reads the bytes big-endian.
 */
using BLE.HI;

namespace BLE.HI
{
	public class NetworkIDProperty : ByteArrayProperty
	{
		public string GetNetworkID() {
			return base.GetByteArray();
		}

		public bool IsSet {
			get {
				if (Data != null && Data.Length > 0) {
					foreach (var b in Data) {
						if (b != 0) {
							return true;
						}
					}
				}

				return false;
			}
		}

		public virtual ulong ToLong() {
			ulong retVal = 0;

			if (Data != null) {
				for (int i = 0; i < Data.Length; i++) {
					// For {0x01, 0x02}, the first byte is shifted by 8, giving 0x0102 = 258.
					retVal |= (ulong) Data [i] << (8 * (Data.Length - 1 - i));
				}
			}

			return retVal;
		}
	}
}
