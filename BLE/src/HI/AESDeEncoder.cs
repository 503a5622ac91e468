/*
 * Provides AES counter-mode encryption and the ECDH (secp256r1) helpers used to derive key
 * material for it. A caller builds domain parameters and a key pair, exchanges public keys, and
 * derives a shared secret with ComputeSharedSecret. SetKeys then loads a separate 16-byte key and
 * 16-byte counter block for each direction. Encrypt and Decrypt run the same routine against the
 * outgoing or incoming state, and each call advances that direction's counter, so both ends must
 * process messages in the same order.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Asn1.Sec;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Agreement;
using Org.BouncyCastle.Math.EC;
using BLE.HI;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.X509;

namespace BLE.HI
{
    public class AESDeEncoder : IDeEncoder {

        #region App key and curve type

		internal static readonly byte[][] AppBaseKeys = new byte[][] {
			new byte[32]
		};

		internal static readonly byte[][] AppBaseKeys_2 = new byte[][] {
			new byte[32]
		};

		const string ECDHCurveType = "secp256r1";

        #endregion

		#region Shared secret

		/// <summary>
		/// Version 1 selects the first key table and any other version the second. index is not
		/// used here but is passed to DebugHook, whose return value replaces the chosen key.
		/// </summary>
		public byte[] GetAppBaseKey(int version, int index) {

			byte[] retVal;
			
			if (version == 1)
				retVal = AESDeEncoder.AppBaseKeys[0];
			else
                retVal = AESDeEncoder.AppBaseKeys_2[0];

            if (DebugHook != null) {
                retVal = DebugHook.AppKey(version, index, retVal);
            }

            return retVal;
        }

        public IHIPlatformDebugHook DebugHook {get;set;}
		#endregion

        #region Diffie Hellman
        public static ECDomainParameters GenerateParameters() {

            X9ECParameters ps = SecNamedCurves.GetByName (ECDHCurveType);
			return new ECDomainParameters (ps.Curve, ps.G, ps.N, ps.H, ps.GetSeed ());
        }

        public static byte[] GetPublicKey(AsymmetricCipherKeyPair keyPair) {
            // Returns the encoded point bits held inside the SubjectPublicKeyInfo, not the DER
            // wrapper around them.
            return  SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(keyPair.Public).PublicKeyData.GetBytes();
        }

        public static AsymmetricCipherKeyPair GenerateKeys(ECDomainParameters parameters) {
            
            var genparams = new ECKeyGenerationParameters(parameters, new SecureRandom());

            var generator = GeneratorUtilities.GetKeyPairGenerator("ECDH");
            generator.Init(genparams);

            return generator.GenerateKeyPair();
        }

        public static byte[] ComputeSharedSecret(byte[] key, AsymmetricKeyParameter bPrivateKey, ECDomainParameters internalParameters) {

            // key is expected to hold the raw point coordinates with no format prefix. Prepending
            // 0x04 marks the point as uncompressed so that DecodePoint accepts it; for secp256r1,
            // 64 input bytes become 65.
            byte[] cloudPublic = new byte[key.Length + 1];
			cloudPublic[0] = 0x04; // Make sure it is a public key
            Array.Copy(key, 0, cloudPublic, 1, key.Length);

			var pubKey = new ECPublicKeyParameters(internalParameters.Curve.DecodePoint(cloudPublic), internalParameters);
            var basicAgreement = AgreementUtilities.GetBasicAgreement("ECDH");

            basicAgreement.Init(bPrivateKey);
            // ToByteArrayUnsigned drops leading zero bytes, so the secret comes out shorter than
            // 32 bytes when its top byte is zero.
            return basicAgreement.CalculateAgreement(pubKey).ToByteArrayUnsigned();
        }
        #endregion

        #region Encryption/Decryption

		/// <summary>
		/// Each key array must hold at least 32 bytes: bytes 0–15 become the AES key and bytes
		/// 16–31 the initial counter block. decryptKey feeds the incoming side and encryptKey the
		/// outgoing side.
		/// </summary>
		public void SetKeys(byte[] decryptKey, byte[] encryptKey, bool resetCounters = true) {

			// Out/Encryption
			Array.Copy(encryptKey, 0, outkey, 0, 16);
			Array.Copy(encryptKey, 16, outcounter, 0, 16);

			if (resetCounters) {
				// Reset counter to 1
				outcounter[12] = 0;
				outcounter[13] = 0;
				outcounter[14] = 0;
				outcounter[15] = 1;
			}

			// In/Decryption
			Array.Copy(decryptKey, 0, inkey, 0, 16);
			Array.Copy(decryptKey, 16, incounter, 0, 16);

			if (resetCounters) {
				incounter[12] = 0;
				incounter[13] = 0;
				incounter[14] = 0;
				incounter[15] = 1;
			}
		}

        /// <summary>
        /// Encrypts successive counter blocks into a keystream and XORs it into the input, so the
        /// same routine both encrypts and decrypts. The input array is changed in place and
        /// returned, and the caller's counter advances once per 16-byte block. For example, 20
        /// bytes run the loop twice (20 → 4 → -12), produce 32 keystream bytes of which 20 are
        /// used, and move the counter on by 2. Empty input leaves the counter unchanged.
        /// </summary>
        static byte[] CryptDecrypt(byte[] plainText, byte[] key, byte[] counter) {

			byte[] temp;

            IBlockCipher engine = new AesEngine();
            engine.Init(true, new KeyParameter(key));

            using (MemoryStream result = new MemoryStream()) {
                var length = plainText.Length;

                byte[] keyStreamBlock = new byte[16];

                while (length > 0) {
                    length -= 16;
                    engine.ProcessBlock(counter, 0, keyStreamBlock, 0);

                    result.Write(keyStreamBlock, 0, keyStreamBlock.Length);
                    IncrementCounter(counter);
                }

                temp = result.ToArray();
            }

            for (int i = 0; i < plainText.Length; ++i)
            {
                plainText[i] ^= temp[i];
            }

            return plainText;
        }
		private byte[] inkey = new byte[16];
		private byte[] incounter = new byte[16];

		private byte[] outkey = new byte[16];
		private byte[] outcounter = new byte[16];

        public byte[] Encrypt(byte[] data) {
            // CryptDecrypt overwrites data, so a copy is kept to give the hook the original bytes.
            var dp = DebugHook != null ? (byte[]) data.Clone() : null;

            var result = CryptDecrypt(data, outkey, outcounter);

            if (DebugHook != null) {
                DebugHook.Encrypt(dp, result);
            }

            return result;
        }

        public byte[] Decrypt(byte[] data) {
            var dp = DebugHook != null ? (byte[]) data.Clone() : null;

            var result = CryptDecrypt(data, inkey, incounter);

            if (DebugHook != null) {
                DebugHook.Decrypt(dp, result);
            }

            return result;
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Adds one to the big-endian value in bytes 12–15, carrying toward byte 12; for example,
        /// …00 00 00 FF becomes …00 00 01 00. When all four bytes wrap to zero, the loop stops at
        /// position 11 and an exception is thrown.
        /// </summary>
        static void IncrementCounter(byte[] counter)
        {
            int position = 16;

            do {
                position--;
                counter[position]++;
            } while (counter[position] == 0 && position > 11);

            if (position == 11)
                throw new System.Exception("AES counter overflow!");
        }

        #endregion
    }
}
