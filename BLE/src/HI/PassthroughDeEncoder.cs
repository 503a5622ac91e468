/*
 * Implements the encoder interface with no cryptography. Encrypt and Decrypt return the same
 * array, SetKeys ignores its input, and GetAppBaseKey chooses between the AESDeEncoder key tables
 * by version without consulting DebugHook.
 */
namespace BLE.HI
{
    internal class PassthroughDeEncoder : IDeEncoder {
        #region Encryption/Decryption

		public void SetKeys(byte[] decryptKey, byte[] encryptKey, bool resetCounters) {}

        public byte[] Encrypt(byte[] data) {
            // Nothing
            return data;
        }

        public byte[] Decrypt(byte[] data) {
            // Nothing
            return data;
        }

		public byte[] GetAppBaseKey(int version, int index) {
			
			if (version == 1)
				return AESDeEncoder.AppBaseKeys[0];

			return AESDeEncoder.AppBaseKeys_2[0];
		}

        public IHIPlatformDebugHook DebugHook { get; set; }
        #endregion
    }
}
