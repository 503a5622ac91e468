/*
 * Converts between Data and text. Reading decodes UTF-8 up to the first zero byte; writing encodes
 * UTF-8, and an empty string is sent as a single zero byte.
 */
using System;
using System.Text;
using System.Threading.Tasks;

namespace BLE.HI
{
	public class StringProperty : PlatformProperty {

		public static string GetNetworkAddressFromBytes(byte[] bytes) {
			return BitConverter.ToString(bytes).Replace("-", ":");
		}

		public static string GetStringFromBytes(byte[] bytes) {

			// Handle null, empty, or arrays beginning with a null character as empty string
			if (bytes == null || bytes.Length == 0 || bytes[0] == 0)
				return "";

			// Find first null character
			var end = bytes.Length;
			// Byte 0 is already known to be non-zero, so the search starts at 1; for example,
			// {0x41, 0x42, 0x00, 0x43} decodes to "AB".
			for (int i = 1; i < bytes.Length; i++) {
				if (bytes[i] == 0) {
					end = i;
					break;
				}
			}

			return Encoding.UTF8.GetString(bytes, 0, end);
		}

		public virtual string GetString() {
			return StringProperty.GetStringFromBytes(Data);
		}

		public override string ToString() {
			return "\"" + GetString() + "\"";
		}

		public virtual async Task<string> ReadString() {

			await Read();
			return GetString();
		}

		public virtual async Task SetString(string str) {

			// A null string writes null, while "" writes {0x00}, which GetStringFromBytes reads
			// back as "".
			if (str == null)
				await Write(null);
			else if (str.Length == 0)
				await Write(new byte[] { 0x0 });
			else await Write(Encoding.UTF8.GetBytes(str));
		}
	}
}
