/*
 * Plays the hearing-instrument end of a passcode bond and an encrypted handle protocol on top of a
 * simulated peripheral. The constructor adds the security and command characteristics to the
 * peripheral's existing service and hooks its Written event, which routes each write by UUID. A
 * write to the challenge characteristic runs Authenticate, which derives session keys and stores
 * them in coder. Writes to the command characteristic are decrypted with that coder, so they work
 * only after a successful authentication. Replies go out as notifications that start with a
 * command byte, and handles are mapped to peripheral characteristics through the handle
 * description.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Android.Bluetooth;
using Android.Host;
using BLE;
using BLE.GATT;
using BLE.HI;

namespace Tests.BLE
{
    // Test helper: gives the simulated hearing aid the GN command interface and plays the hearing
    // instrument's side of the handle-based protocol: passcode bond with the ECDH key exchange, then
    // AES-CTR encrypted reads and writes of the handles the Common GATT description numbers, which
    // stand for the aid's characteristics of the same UUID.
    class HandleBasedInstrument
    {
        /// <summary>
        /// Sent back to the app inside the encrypted success reply; the bond tests expect 7.
        /// </summary>
        public byte SharedAppIndex = 7;

        readonly SimulatedPeripheral aid;
        readonly GATTServerDescription description;
        readonly string passcode;
        /// <summary>
        /// Authenticate uses the first 20 bytes as the identifier and the next 16 as the rest of
        /// the challenge, so all 36 bytes are consumed.
        /// </summary>
        readonly byte[] challenge = RandomNumberGenerator.GetBytes(36);
        readonly byte[] capabilities = { 2, 0, 0, 0, 2 }; // version 2, app key index 0, passcode
        /// <summary>
        /// The curve and the key pair made from it are created once per instance, so the same
        /// private key answers every authentication.
        /// </summary>
        readonly Org.BouncyCastle.Crypto.Parameters.ECDomainParameters curve = AESDeEncoder.GenerateParameters();
        readonly Org.BouncyCastle.Crypto.AsymmetricCipherKeyPair keys;
        /// <summary>
        /// Null until Authenticate runs; each authentication replaces it with a coder keyed from
        /// that exchange.
        /// </summary>
        AESDeEncoder coder;

        public HandleBasedInstrument(SimulatedPeripheral aid, string passcode)
        {
            this.aid = aid;
            this.passcode = passcode;
            // Blocks on the asynchronous description load because a constructor cannot await; Find
            // needs the description for every handle.
            description = new GATTDescriptionManager().GetDescription(GATTDescriptionPlatform.Palpatine5Handles).Result;
            keys = AESDeEncoder.GenerateKeys(curve);
            const GattProperty R = GattProperty.Read, W = GattProperty.Write;
            // The service must already exist on the peripheral, or First throws. The public key is
            // exposed without the first byte of its encoding, so it reads as the X||Y form the
            // auth message carries.
            aid.Services.First(s => s.Uuid == GNConstants.GNService)
                .Add(GNConstants.GNVersion, R, new byte[] { 2 })
                .Add(GNConstants.GNSecurityCap, R | W, capabilities)
                .Add(GNConstants.GNTrustedAppChallenge, R | W, challenge)
                .Add(GNConstants.GNCommand, W)
                .Add(GNConstants.GNNotify, GattProperty.Notify)
                .Add(GNConstants.GNPublicKey, R, AESDeEncoder.GetPublicKey(keys).Skip(1).ToArray())
                .Add(GNConstants.GNPasscodeAttemptsLeft, R, new byte[] { 5 });
            // The lambda captures this, so the peripheral's event keeps the instrument alive even
            // when the caller drops its reference.
            aid.Written += (c, value) => {
                // A write to the capabilities characteristic is overwritten straight back with the
                // fixed capabilities, so a later read always returns them.
                if (c.Uuid == GNConstants.GNSecurityCap)
                    c.Value = capabilities;
                else if (c.Uuid == GNConstants.GNTrustedAppChallenge)
                    Authenticate(value);
                else if (c.Uuid == GNConstants.GNCommand)
                    Command(value);
            };
        }

        static byte[] Sha(params byte[][] parts)
        {
            // Hashes the concatenation of all parts in order, so Sha(a, b) is SHA-256 of a
            // followed by b.
            return SHA256.HashData(parts.SelectMany(p => p).ToArray());
        }

        static byte[] Concat(params byte[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        // Auth: 00 00 04 00 type index | "APP says hi " encrypted | app public key X||Y.
        void Authenticate(byte[] auth)
        {
            var hiid = challenge.Take(20).ToArray();
            var secret = Sha(Sha(new byte[32], hiid), challenge.Skip(20).Take(16).ToArray());
            secret = Sha(secret, Sha(hiid, Encoding.UTF8.GetBytes(passcode)));
            // Each step hashes the previous secret with one new input: the challenge parts, the
            // identifier with the passcode, and finally the ECDH secret from the app key at byte
            // 18 onward. A wrong passcode therefore changes every later value.
            secret = Sha(secret, AESDeEncoder.ComputeSharedSecret(auth.Skip(18).ToArray(), keys.Private, curve));
            coder = new AESDeEncoder();
            // The two directions get different keys, which differ only in the label hashed after
            // the secret.
            coder.SetKeys(Sha(secret, Encoding.UTF8.GetBytes("appsession")), Sha(secret, Encoding.UTF8.GetBytes("hisession ")));

            // Bytes 6 to 17 are the 12 encrypted bytes, the length of "APP says hi ". Keys from a
            // different passcode decrypt them to other text, and the refusal code is sent.
            var hello = Encoding.UTF8.GetString(coder.Decrypt(auth.Skip(6).Take(12).ToArray()));
            if (hello != "APP says hi ")
                Notify(1, new byte[] { AuthException.FAIL_APP_AUTH_PASSCODE_NOT_ACCEPTED });
            else
                Notify(1, Concat(new byte[] { 0 }, coder.Encrypt(Concat(new[] { SharedAppIndex }, Encoding.UTF8.GetBytes("HI says hi")))));
        }

        // Commands: 04 handle... reads (answered 03 handle length value...), 03 handle value writes;
        // a handle without a characteristic is answered 08 command handle 01 (invalid handle).
        void Command(byte[] encrypted)
        {
            // Works on a clone of the written bytes; byte 0 of the plaintext selects the command.
            var command = coder.Decrypt((byte[]) encrypted.Clone());
            if (command[0] == 3) {
                // Write: byte 1 is the handle and every later byte becomes the characteristic's
                // value; no reply is sent.
                Find(command[1]).Value = command.Skip(2).ToArray();
            } else if (command[0] == 4) {
                // Read: each later byte is a handle and gets its own notification. For example,
                // handle 5 holding {9} is answered under command 3 with the encrypted plaintext 05
                // 01 09.
                foreach (var handle in command.Skip(1)) {
                    var characteristic = Find(handle);
                    if (characteristic != null)
                        Notify(3, coder.Encrypt(Concat(new[] { handle, (byte) characteristic.Value.Length }, characteristic.Value)));
                    else
                        Notify(8, coder.Encrypt(new byte[] { 4, handle, 1 }));
                }
            }
        }

        SimulatedCharacteristic Find(int handle)
        {
            // A handle resolves only through the description's UUID. It yields null when the
            // description lacks the handle, or when the peripheral has no characteristic with that
            // UUID.
            var described = description.LookupCharacteristicsByHandle(handle);
            return described == null ? null : aid.Find(new Guid(described.UUID));
        }

        void Notify(byte command, byte[] payload)
        {
            // Puts the command byte in front of the payload, for example 08 followed by the
            // encrypted 04, handle, 01.
            aid.Notify(GNConstants.GNNotify, Concat(new[] { command }, payload));
        }
    }
}
