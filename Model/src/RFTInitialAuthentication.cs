/*
 * Parses an initial RFT certificate block received as bytes and exposes the fields it contains.
 * The constructor does all the work: it removes the 256-byte signature that follows the 8-byte
 * header. It then reads fields in order from the rebuilt header-plus-body buffer with a moving
 * cursor. The two helpers read multi-byte numbers little-endian, and the getters only return what
 * the parse stored.
 */
using System;
using BLE.HI;

namespace Model
{
    public class RFTInitialAuthentication
    {
        private const ushort RSA_ENCRYPTED_MESSAGE_BYTE_SIZE = 128; //Size of encrypted message
        private const ushort RSA_PAYLOAD_MESSAGE_BYTE_SIZE = 117; //Usable message after decryption
        private const ushort RSA2K_SIGNATURE_BYTE_SIZE = 256; //Size of RSA2K signature
        private const ushort CERTIFICATE_HEADER_BYTE_SIZE = 8; //Magic, TL, length1, length2
        private const ushort SHA2_HASH_BYTE_SIZE = 32; //Size of SHA256 hash
        private const ushort CHALLENGE_BYTE_SIZE = 16; //Value 
        private const ushort BT_ADDRESS_BYTE_SIZE = 6; //Size of BT address
        private const ushort HIID_BYTE_SIZE = 20; //Out own HIID
        private const ushort AES_KEY_BYTE_SIZE = 16; //Size of AES128 key
        private const ushort AES_COUNTER_BYTE_SIZE = 16; //Size of AES128 counter
        private const ushort TOKEN_BASE_KEY_BYTE_SIZE = 32; //Bytesize of Tokenbase key
        private const ushort FSW_SESSIONKEY_ENCRYPTED_RFT_FITTING_BLOCK_KEY_BYTE_SIZE = 64; //Bytesize of FittingBlockKey encrypted with SSK:

        private const Byte HI_IS_NOT_PREFITTED = 0;
        private const Byte HI_IS_PREFITTED = 1;


        private ushort rftType;
        private byte[] hiid;
        private UInt64 btAddress;
        private UInt16 hiRftAuthenticationDataLength;
        private byte[] hiRftAuthenticationData;
        private UInt32 rftID;

        /// <summary>
        /// Input shorter than 264 bytes, or a length field pointing past the end, makes the
        /// constructor throw, so no partly parsed object is returned.
        /// </summary>
        public RFTInitialAuthentication(byte[] data)
        {
            VerifyRftInitialCommonPackageFromHsm(data);
        }

        public UInt16 RFTType
        {
            get
            {
                return rftType;
            }
        }

        public UInt32 RFTID
        {
            get
            {
                return rftID;
            }
        }

        public DateTime Timestamp
        {
            get
            {
                // Reports the current clock time on every read, not the time the data was parsed.
                return DateTime.Now;
            }
        }

        public Byte[] HIID
        {
            get
            {
                return hiid;
            }
        }

        public UInt64 BtAddress
        {
            get
            {
                return btAddress;
            }
        }

        public UInt16 HiRFTAuthenticationDataLength
        {
            get
            {
                return hiRftAuthenticationDataLength;
            }
        }

        public Byte[] HiRFTAuthenticationData
        {
            get
            {
                return hiRftAuthenticationData;
            }
        }

        private void VerifyRftInitialCommonPackageFromHsm(Byte[] receivedRftInitialCertificate)
        {
            // strippedCert gets the header followed by everything after the signature, so body
            // offsets below are 256 lower than in the received array.
            byte[] strippedCert = new byte[receivedRftInitialCertificate.Length - RSA2K_SIGNATURE_BYTE_SIZE];
            byte[] strippedSignature = new byte[RSA2K_SIGNATURE_BYTE_SIZE];
            Array.Copy(receivedRftInitialCertificate, strippedCert, CERTIFICATE_HEADER_BYTE_SIZE);
            Array.Copy(receivedRftInitialCertificate, CERTIFICATE_HEADER_BYTE_SIZE + RSA2K_SIGNATURE_BYTE_SIZE, strippedCert, CERTIFICATE_HEADER_BYTE_SIZE, (receivedRftInitialCertificate.Length - RSA2K_SIGNATURE_BYTE_SIZE - CERTIFICATE_HEADER_BYTE_SIZE));
            Array.Copy(receivedRftInitialCertificate, CERTIFICATE_HEADER_BYTE_SIZE, strippedSignature, 0, RSA2K_SIGNATURE_BYTE_SIZE);

            // Resulting offsets in strippedCert: type at 8, the skipped address at 10, session id
            // at 16, HIID at 20, HI address at 40, data length at 46 and data from 48.
            int cursorPosition = CERTIFICATE_HEADER_BYTE_SIZE; //Skip magic and TL and length1/length2

            //Read RFT type
            rftType = read16LE(strippedCert, cursorPosition);
            cursorPosition += sizeof(UInt16);

            //Skip BT address
            cursorPosition += BT_ADDRESS_BYTE_SIZE;

            //Read RFT session ID
            rftID = read32LE(strippedCert, cursorPosition);
            cursorPosition += sizeof(UInt32);

            //Retrieve HIID of HI
            hiid = new byte[HIID_BYTE_SIZE];
            Array.Copy(strippedCert, cursorPosition, hiid, 0, hiid.Length);
            cursorPosition += HIID_BYTE_SIZE;

            //Retrieve HI BT address
            byte[] btAddressArray = new byte[8];
            Array.Copy(strippedCert, cursorPosition, btAddressArray, 0, BT_ADDRESS_BYTE_SIZE);
            btAddress = BitConverter.ToUInt64(btAddressArray, 0);
            cursorPosition += BT_ADDRESS_BYTE_SIZE;

            //HI_RFT_AuthenticationDataLength
            hiRftAuthenticationDataLength = read16LE(strippedCert, cursorPosition);
            cursorPosition += sizeof(UInt16);


            //HI_AuthenticationData
            hiRftAuthenticationData = new byte[hiRftAuthenticationDataLength];
            Array.Copy(strippedCert, cursorPosition, hiRftAuthenticationData, 0, hiRftAuthenticationData.Length);
            cursorPosition += hiRftAuthenticationDataLength;

        }

        private static ushort read16LE(byte[] source, int index)
        {
            // Least significant byte first: the bytes 0x34, 0x12 give 0x1234.
            return (ushort)(
                (source[index] << 0) |
                (source[index + 1] << 8));
        }

        private static UInt32 read32LE(byte[] source, int index)
        {
            // Same order over four bytes: 0x78, 0x56, 0x34, 0x12 give 0x12345678.
            return (UInt32)(
                (source[index] << 0) |
                (source[index + 1] << 8) |
                (source[index + 2] << 16) |
                (source[index + 3] << 24));
        }
    }
}
