/*
 * Holds an app index and a shared app secret, and converts them to and from an uppercase hex
 * string. In that string the first two characters are the index and the rest are the secret bytes
 * in order. The equality operators compare the index and the secret contents, treating a null
 * secret as empty.
 */
using System;

namespace BLE.HI
{
    public struct TrustedBondInformation {

        public TrustedBondInformation(byte appIndex, byte[] appSecret) {
            SharedAppIndex = appIndex;
            SharedAppSecret = appSecret;
        }

		public TrustedBondInformation(byte appIndex) : this(appIndex, new byte[0]) {
		}

		/// <summary>
		/// The index is the first byte of fromResponse, which therefore must not be empty.
		/// </summary>
		internal TrustedBondInformation(byte[] fromResponse, P6TrustKeyHandler tk) {
			SharedAppIndex = fromResponse[0];
			SharedAppSecret = tk.SharedAppKey;
		}

		public byte SharedAppIndex { get; set; }
		public byte[] SharedAppSecret { get; set; }

		public string Serialize() {

			string result;

			var sharedAppIndex = SharedAppIndex;
			result = sharedAppIndex.ToString("X2");

			// SharedAppSecret must not be null here, yet a default value has a null secret. For
			// example, index 3 with secret {0xAB, 0x01} gives "03AB01".
			foreach (byte b in SharedAppSecret)
				result += b.ToString("X2");

			return result;
		}

		public static TrustedBondInformation Deserialize(string data) {

			// Size must be at least one byte of appindex and one byte of app basekey
			// And the value must be dividable by two (2 hex characters = 1 byte)
			if (data.Length >= (4) && (data.Length % 2) == 0) {
				string hex = data.Substring (0, 2);

				byte appIndex = Convert.ToByte (hex, 16);
				var appBaseKeyLength = (data.Length - 2) / 2;
				byte[] appBaseKey = new byte[appBaseKeyLength];

				for (int i = 0; i < appBaseKeyLength; i++) {
					// Secret byte i sits at character (i + 1) * 2, past the index, so "03AB01"
					// gives index 3 and secret {0xAB, 0x01}.
					var ind = (i + 1) * 2;
					hex = data.Substring (ind, 2);
					appBaseKey [i] = Convert.ToByte (hex, 16);
				}

				return new TrustedBondInformation (appIndex, appBaseKey);
			}

			return new TrustedBondInformation {
			};
		}

		public static bool operator ==(TrustedBondInformation i1, TrustedBondInformation i2) {
			if (i1.SharedAppIndex != i2.SharedAppIndex) {
				return false;
			}
			// The secrets are compared through their hex strings, so equal bytes held in different
			// arrays count as equal.
			return BitConverter.ToString(i1.SharedAppSecret ?? new byte[] { }) == BitConverter.ToString(i2.SharedAppSecret ?? new byte[] { });
		}

		public static bool operator !=(TrustedBondInformation i1, TrustedBondInformation i2) {
			return !(i1 == i2);
		}

		public override bool Equals(object obj) {
			if (obj == null) {
				return false;
			}
			if (System.Object.ReferenceEquals(this, obj)) {
				return true;
			}
			if (obj.GetType() != typeof(TrustedBondInformation)) {
				return false;
			}
			TrustedBondInformation i = (TrustedBondInformation) obj;
			return this.SharedAppIndex == i.SharedAppIndex && this.SharedAppSecret == i.SharedAppSecret;
		}

		public override int GetHashCode() {
			return SharedAppIndex.GetHashCode() ^ (SharedAppSecret != null ? SharedAppSecret.GetHashCode() : 0);
		}
    }
}
