using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using BLE;
using BLE.HI;

namespace Tests.BLE
{
    // Test helper: the hearing instrument's side of the handle-based protocol (GN command and
    // notify characteristics) over an InMemoryDevice: passcode bond with the ECDH key exchange,
    // then AES-CTR encrypted handle reads and writes.
    class HandleBasedInstrument
    {
        public readonly InMemoryDevice Device = new InMemoryDevice();
        public readonly Dictionary<int, byte[]> Handles = new Dictionary<int, byte[]>();
        public byte SharedAppIndex = 7;

        readonly string passcode;
        readonly byte[] challenge = RandomNumberGenerator.GetBytes(36);
        readonly Org.BouncyCastle.Crypto.Parameters.ECDomainParameters curve = AESDeEncoder.GenerateParameters();
        readonly Org.BouncyCastle.Crypto.AsymmetricCipherKeyPair keys;
        AESDeEncoder coder;

        public HandleBasedInstrument(string passcode)
        {
            this.passcode = passcode;
            keys = AESDeEncoder.GenerateKeys(curve);
            var capabilities = new byte[] { 2, 0, 0, 0, 2 }; // version 2, app key index 0, passcode
            var cap = Device.Add(GNConstants.GNService, GNConstants.GNSecurityCap, capabilities);
            cap.Written = _ => cap.Data = capabilities;
            Device.Add(GNConstants.GNService, GNConstants.GNVersion, 2);
            Device.Add(GNConstants.GNService, GNConstants.GNTrustedAppChallenge, challenge).Written = Authenticate;
            Device.Add(GNConstants.GNService, GNConstants.GNCommand).Written = Command;
            Device.Add(GNConstants.GNService, GNConstants.GNNotify);
            Device.Add(GNConstants.GNService, GNConstants.GNPublicKey, AESDeEncoder.GetPublicKey(keys).Skip(1).ToArray());
            Device.Add(GNConstants.GNService, GNConstants.GNPasscodeAttemptsLeft, 5);
        }

        static byte[] Sha(params byte[][] parts)
        {
            return SHA256.HashData(parts.SelectMany(p => p).ToArray());
        }

        // Auth: 00 00 04 00 type index | "APP says hi " encrypted | app public key X||Y.
        void Authenticate(byte[] auth)
        {
            var hiid = challenge.Take(20).ToArray();
            var secret = Sha(Sha(new byte[32], hiid), challenge.Skip(20).Take(16).ToArray());
            secret = Sha(secret, Sha(hiid, Encoding.UTF8.GetBytes(passcode)));
            secret = Sha(secret, AESDeEncoder.ComputeSharedSecret(auth.Skip(18).ToArray(), keys.Private, curve));
            coder = new AESDeEncoder();
            coder.SetKeys(Sha(secret, Encoding.UTF8.GetBytes("appsession")), Sha(secret, Encoding.UTF8.GetBytes("hisession ")));

            var hello = Encoding.UTF8.GetString(coder.Decrypt(auth.Skip(6).Take(12).ToArray()));
            if (hello != "APP says hi ")
                Notify(1, new byte[] { AuthException.FAIL_APP_AUTH_PASSCODE_NOT_ACCEPTED });
            else
                Notify(1, new byte[] { 0 }.Concat(coder.Encrypt(new[] { SharedAppIndex }.Concat(Encoding.UTF8.GetBytes("HI says hi")))));
        }

        // Commands: 04 handle... reads (answered 03 handle length value...), 03 handle value writes;
        // an unknown handle is answered 08 command handle 01 (invalid handle).
        void Command(byte[] encrypted)
        {
            var command = coder.Decrypt((byte[]) encrypted.Clone());
            if (command[0] == 3) {
                Handles[command[1]] = command.Skip(2).ToArray();
            } else if (command[0] == 4) {
                foreach (var handle in command.Skip(1)) {
                    if (Handles.TryGetValue(handle, out var value))
                        Notify(3, coder.Encrypt(new[] { handle, (byte) value.Length }.Concat(value)));
                    else
                        Notify(8, coder.Encrypt(new byte[] { 4, handle, 1 }));
                }
            }
        }

        void Notify(byte command, byte[] payload)
        {
            Device[GNConstants.GNNotify].Notify(new[] { command }.Concat(payload));
        }
    }
}
