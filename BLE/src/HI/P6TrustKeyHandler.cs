/*
 * Derives session keys by folding several inputs into a single SHA-256 value, commonSecret.
 * UpdateChallenge must run first, because it seeds that value. SetPasscode, SetHIPublicKey and
 * SetSharedAppKey each replace it with a hash of its old value plus their own input, so the order
 * of these calls changes the result. GenerateKeys then derives the session keys, and GenerateAuth
 * encrypts with them.
 */
using System;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Parameters;

namespace BLE.HI
{
	internal class P6TrustKeyHandler
	{
		private readonly Sha256Digest shaDigest;
		private readonly static byte[] appSessionString = System.Text.Encoding.UTF8.GetBytes("appsession");
		private readonly static byte[] hiSessionString = System.Text.Encoding.UTF8.GetBytes("hisession ");
		private readonly static byte[] sharedAppKeyString = System.Text.Encoding.UTF8.GetBytes("appSharedBaseKey");
		private byte[] hikey;
		private byte[] commonSecret;
		private byte[] sharedAppKey;
		private byte[] appSession;
		private byte[] hiSession;
		private byte[] publicDHKey;
		private byte[] dhkey;
		private ushort version;
		private ushort index;

		internal byte[] SharedAppKey
		{
			get
			{
				return sharedAppKey;
			}
		}

		internal P6TrustKeyHandler(ushort version, ushort index)
		{
			shaDigest = new Sha256Digest();
			hikey = new byte[shaDigest.GetDigestSize()];
			commonSecret = new byte[shaDigest.GetDigestSize()];
			appSession = new byte[shaDigest.GetDigestSize()];
			hiSession = new byte[shaDigest.GetDigestSize()];
			sharedAppKey = new byte[shaDigest.GetDigestSize()];
			this.version = version;
			this.index = index;
		}
		
		/// <summary>
		/// The challenge must be at least 36 bytes long: bytes 0 to 19 go into hikey and bytes 20
		/// to 35 into commonSecret. Version 1 hashes the challenge before the base key; every other
		/// version hashes the base key first.
		/// </summary>
		internal void UpdateChallenge(byte[] challenge, IDeEncoder coder)
		{
			var appBaseKey = coder.GetAppBaseKey(version, index);
			if (version == 1)
			{
				shaDigest.BlockUpdate(challenge, 0, 20);
				shaDigest.BlockUpdate(appBaseKey, 0, appBaseKey.Length);
			}
			else
			{
				shaDigest.BlockUpdate(appBaseKey, 0, appBaseKey.Length);
				shaDigest.BlockUpdate(challenge, 0, 20);
			}
			shaDigest.DoFinal(hikey, 0);
			if (coder.DebugHook != null)
			{
				hikey = coder.DebugHook.HIIDTransform(hikey);
			}
			shaDigest.Reset();
			shaDigest.BlockUpdate(hikey, 0, hikey.Length);
			shaDigest.BlockUpdate(challenge, 20, 16);
			shaDigest.DoFinal(commonSecret, 0);
		}
		
		internal void SetPasscode(byte[] hiid, string passcode)
		{
			// ooobytes is the 32-byte SHA-256 of hiid followed by the UTF-8 passcode.
			var ooobytes = new byte[32];

			var passcodebytes = System.Text.Encoding.UTF8.GetBytes(passcode);
			var passDigest = new Sha256Digest();
			passDigest.BlockUpdate(hiid, 0, hiid.Length);
			passDigest.BlockUpdate(passcodebytes, 0, passcodebytes.Length);
			passDigest.DoFinal(ooobytes, 0);

			shaDigest.Reset();
			shaDigest.BlockUpdate(commonSecret, 0, commonSecret.Length);
			shaDigest.BlockUpdate(ooobytes, 0, ooobytes.Length);
			// The result can overwrite commonSecret because its old value has already been
			// absorbed into the digest.
			shaDigest.DoFinal(commonSecret, 0);
		}

		internal void SetHIPublicKey(byte[] publicKey)
		{
			// A new key pair is generated on every call, so the publicDHKey that GenerateAuth
			// appends belongs to the latest call.
			ECDomainParameters domainParameters = AESDeEncoder.GenerateParameters ();
			var appKeyPair = AESDeEncoder.GenerateKeys (domainParameters);
			dhkey = AESDeEncoder.ComputeSharedSecret (publicKey, appKeyPair.Private, domainParameters);
			publicDHKey = AESDeEncoder.GetPublicKey (appKeyPair);
			shaDigest.Reset();
			shaDigest.BlockUpdate(commonSecret, 0, commonSecret.Length);
			shaDigest.BlockUpdate(dhkey, 0, dhkey.Length);
			shaDigest.DoFinal(commonSecret, 0);
		}

		/// <summary>
		/// Hashing the same secret with three different labels gives three 32-byte values. Only the
		/// app and HI session keys go to the encoder; the third stays readable through
		/// SharedAppKey.
		/// </summary>
		internal void GenerateKeys(IDeEncoder encoder)
		{
			shaDigest.Reset();
			shaDigest.BlockUpdate(commonSecret, 0, commonSecret.Length);
			shaDigest.BlockUpdate (appSessionString, 0, appSessionString.Length);
			shaDigest.DoFinal(appSession, 0);
			shaDigest.Reset();
			shaDigest.BlockUpdate(commonSecret, 0, commonSecret.Length);
			shaDigest.BlockUpdate(hiSessionString, 0, hiSessionString.Length);
			shaDigest.DoFinal(hiSession, 0);
			shaDigest.Reset();
			shaDigest.BlockUpdate(commonSecret, 0, commonSecret.Length);
			shaDigest.BlockUpdate(sharedAppKeyString, 0, sharedAppKeyString.Length);
			shaDigest.DoFinal(sharedAppKey, 0);
			encoder.SetKeys(hiSession, appSession, true);
		}
		
		internal void SetSharedAppKey(byte[] sharedAppKey)
		{
			shaDigest.Reset();
			shaDigest.BlockUpdate (commonSecret, 0, commonSecret.Length);
			// Only the first 16 bytes of the argument are used, so it must be at least 16 bytes
			// long.
			shaDigest.BlockUpdate (sharedAppKey, 0, 16);
			shaDigest.DoFinal (commonSecret, 0);
		}

		/// <summary>
		/// The output has six header bytes ending with appConnectType and sharedAppIndex, then the
		/// encrypted 12-byte greeting, then publicDHKey without its first byte. With a 65-byte key,
		/// offset is 64 and the tail holds key bytes 1 to 64. If SetHIPublicKey has not run,
		/// nothing is appended.
		/// </summary>
		internal byte[] GenerateAuth(IDeEncoder encoder, byte appConnectType, byte sharedAppIndex = 0)
		{
			var plaintext = System.Text.Encoding.UTF8.GetBytes("APP says hi ");
			var data = encoder.Encrypt(plaintext);
			int offset = publicDHKey != null ? publicDHKey.Length - 1 : 0;
			var firstRow = new byte[] { 0x00, 0x00, 0x04, 0x00, appConnectType, sharedAppIndex };
			var auth = new byte[data.Length+firstRow.Length+offset];
			Array.Copy(firstRow, 0, auth, 0, firstRow.Length);
			Array.Copy(data, 0, auth, firstRow.Length, data.Length);
			if (publicDHKey != null)
			{
				Array.Copy (publicDHKey, 1, auth, auth.Length - offset, offset);
			}
			return auth;

		}
		
	}
}
