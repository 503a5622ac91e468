/*
 * Parses a raw Bluetooth LE advertisement into typed fields and can turn the parsed object into
 * XML bytes and back. The byte-array constructor hands the data to
 * ParseCompleteAdvertismentPackage. That method walks the length-type-value records, fills the
 * names and the Services list as it goes, and decodes the 16-bit service data record for UUID
 * 0xfdf0. It also collects manufacturer-specific records by company id, and only after the walk
 * passes the merged BT_VENDER_GN record to ParseManufactoryData. Because that call comes last, its
 * side and network ids overwrite any that service data set. ToNetworkAddress turns each 32-bit
 * network id from that record into a seven-character code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;

namespace BLE
{
    public class BLEAdvertisementPackage
    {
        // We use custom manufacturing tag
        private const int BT_VENDER_GN = 0x89;

        public byte[] RawBytes { get; set; }

        public string ShortenedLocalName { get; set; }
        public string CompleteLocalName { get; set; }
        public string HardwarePlatform { get; set; }
        public byte BranRecConfig { get; set; }

        public bool IsLeftSide { get; set; }
        public byte Brand { get; set; }
        public byte DeviceReceiverConfig { get; set; }
        public byte[] Serialnumber { get; set; }
        /// <summary>
        /// Copies the serial bytes into a zeroed eight-byte buffer and reads it with BitConverter
        /// in the machine's byte order. On a little-endian host, the serial {0x01, 0x02, 0, 0, 0}
        /// gives 513. Without a serial the result is 0. Being get-only, this property is left out
        /// by XmlSerializer.
        /// </summary>
        public UInt64 SerialnumberAsLong
        {
            get
            {
                if (Serialnumber != null)
                {
                    byte[] longBytes = new byte[8];
                    System.Buffer.BlockCopy(Serialnumber, 0, longBytes, 0, Serialnumber.Length);
                    return BitConverter.ToUInt64(longBytes, 0);
                }
                return 0;
            }
        }
        public UInt16 ConfigVersion { get; set; }
        public UInt16 DeviceOptions { get; set; }
        public UInt16 DeviceLabel { get; set; }
        public UInt32 ProductID { get; set; }
        public UInt64 OwnNetworkId { get; set; }
        public UInt64 OtherNetworkId { get; set; }
        public UInt32 LastFittedId { get; set; }
        public List<Guid> Services { get; set; } = new List<Guid>();

        /// <summary>
        /// XmlSerializer needs this parameterless constructor, and FromBytes goes through it; it
        /// starts the names as empty strings rather than null.
        /// </summary>
        public BLEAdvertisementPackage()
        {
            ShortenedLocalName = "";
            CompleteLocalName = "";
            RawBytes = new byte[0];
        }

        public BLEAdvertisementPackage(byte[] data)
        {
            // Keeps the caller's array itself, not a copy.
            RawBytes = data;
            ParseCompleteAdvertismentPackage(data);
        }

        internal void ParseCompleteAdvertismentPackage(byte[] advertismentData)
        {
            // A record that runs past the end of the buffer throws IndexOutOfRangeException or
            // ArgumentException, which the handlers below swallow. Parsing then stops, and fields
            // already set by earlier records remain.
            try
            {
                int i = 0;

                Dictionary<int, byte[]> manufacturingData = new Dictionary<int, byte[]>();

                // At least two bytes must remain, one for the length and one for the type; the
                // length counts the type byte but not itself.
                while (i < (advertismentData.Length - 1))
                {
                    int length = advertismentData[i++];
                    int type = advertismentData[i++];

                    // A length of 1 is a type byte with no payload, so nothing is decoded.
                    if (length > 1)
                    {
                        byte[] aData = new byte[length - 1];
                        Array.Copy(advertismentData, i, aData, 0, aData.Length);

                        // 0xff marks manufacturer-specific data, whose first two bytes are the
                        // company id; a one-byte payload throws while reading them and ends the
                        // walk.
                        if (type == 0xff)
                        {
                            // Manufaturing data
                            int m = aData[0] | aData[1] << 8;
                            // Records with the same company id are joined: the later one drops its
                            // two id bytes and is appended. Records of 6 and 5 bytes therefore
                            // merge into 9.
                            if (!manufacturingData.ContainsKey(m))
                            {
                                manufacturingData.Add(m, aData);
                            }
                            else
                            {
                                byte[] oldData = manufacturingData[m];
                                byte[] mergedData = new byte[oldData.Length + aData.Length - 2];
                                Array.Copy(oldData, 0, mergedData, 0, oldData.Length);
                                Array.Copy(aData, 2, mergedData, oldData.Length, aData.Length - 2);
                                manufacturingData.Remove(m);
                                manufacturingData.Add(m, mergedData);
                            }

                        }
                        else if ((type == 0x02) || (type == 0x03))
                        {
                            // Types 0x02 and 0x03 are the incomplete and complete lists of 16-bit
                            // service UUIDs; 0x04 to 0x07 below are the 32-bit and 128-bit lists.
                            Parse16BitServiceUUID(aData);
                        }
                        else if ((type == 0x04) || (type == 0x05))
                        {
                            Parse32BitServiceUUID(aData);
                        }
                        else if ((type == 0x06) || (type == 0x07))
                        {
                            Parse128BitServiceUUID(aData);
                        }
                        else if (type == 0x08)
                        {
                            // NUL padding becomes spaces, and Trim then removes it from both ends.
                            ShortenedLocalName = Encoding.UTF8.GetString(aData, 0, aData.Length).Replace('\0', ' ').Trim();
                        }
                        else if (type == 0x09)
                        {
                            CompleteLocalName = Encoding.UTF8.GetString(aData, 0, aData.Length).Replace('\0', ' ').Trim();
                        }
                        else if (type == 0x016 && ((aData[1] & 0xff) << 8 | (aData[0] & 0xff)) == 0xfdf0 && // ASHA short UUID 
                                 length >= 9 && aData[2] == 0x01) // Packet version. 
                        {
                            // After the two UUID bytes, the payload holds the version at offset 2,
                            // the flags at 3 and a four-byte id at 4. A length of at least 9
                            // guarantees the eight payload bytes read here.
                            int packetType = aData[3] & 0xff;
                            IsLeftSide = (packetType & 1) == 0; // Bit Zero. If Bit is zero, then this is left, otherwise it is right.
                            
                            // Only 32 bits come from this record, while ParseManufactoryData
                            // stores a converted 64-bit value in the same property.
                            OwnNetworkId = BitConverter.ToUInt32(aData, 4);
                            if ((packetType & 2) == 0) // Bit one, if set, then the Network is present. 
                            {
                                // We have no network Id
                                OtherNetworkId = 0;
                            }
                            else
                            {
                                // Network Ids are the same. 
                                OtherNetworkId = OwnNetworkId;
                            }
                        }
                    }

                    // Skips the payload; i has already passed the type byte, which the length
                    // includes.
                    i += length - 1;
                }

                // Runs once after all records, so a manufacturer record split over several records
                // is parsed whole.
                if (manufacturingData.ContainsKey(BT_VENDER_GN))
                {
                    ParseManufactoryData(manufacturingData[BT_VENDER_GN]);
                }

            }
            catch (IndexOutOfRangeException)
            {
            }
            catch (ArgumentException)
            {
            }
        }

        /// <summary>
        /// Reads two bytes per UUID, prints the second byte first and places them in the Bluetooth
        /// base UUID. Bytes 0x0F 0x18 give 0000180f-0000-1000-8000-00805f9b34fb. An odd payload
        /// length makes Array.Copy throw, which ends parsing in the caller. A UUID repeated across
        /// records is added only once.
        /// </summary>
        private void Parse16BitServiceUUID(byte[] uuids)
        { 
            byte[] uuid = new byte[2];
            int i = 0;
            while (i < uuids.Length)
            {
                Array.Copy(uuids, i, uuid, 0, uuid.Length);
                i += uuid.Length;
                Guid service = Guid.Parse(string.Format("0000{0:x2}{1:x2}-0000-1000-8000-00805F9B34FB", uuid[1], uuid[0]));
                if (!Services.Contains(service))
                {
                    Services.Add(service);
                }
            }
        }

        private void Parse32BitServiceUUID(byte[] uuids)
        {
            byte[] uuid = new byte[4];
            int i = 0;
            while (i < uuids.Length)
            {
                Array.Copy(uuids, i, uuid, 0, uuid.Length);
                i += uuid.Length;
                // Works like the 16-bit case with four reversed bytes: 78 56 34 12 gives
                // 12345678-0000-1000-8000-00805f9b34fb.
                Guid service = Guid.Parse(string.Format("{0:x2}{1:x2}{2:x2}{3:x2}-0000-1000-8000-00805F9B34FB", uuid[3], uuid[2], uuid[1], uuid[0]));
                if (!Services.Contains(service))
                {
                    Services.Add(service);
                }
            }
        }

        private void Parse128BitServiceUUID(byte[] uuids)
        {
            byte[] uuid = new byte[16];
            int i = 0;
            while (i < uuids.Length)
            {
                Array.Copy(uuids, i, uuid, 0, uuid.Length);
                i += uuid.Length;
                // The UUID arrives least significant byte first; reversing it gives the order of
                // the canonical text form.
                Array.Reverse(uuid);
                Guid service = new Guid(string.Format("{0:x2}{1:x2}{2:x2}{3:x2}-{4:x2}{5:x2}-{6:x2}{7:x2}-{8:x2}{9:x2}-{10:x2}{11:x2}{12:x2}{13:x2}{14:x2}{15:x2}",
                    uuid[0], uuid[1], uuid[2], uuid[3], uuid[4], uuid[5], uuid[6], uuid[7], uuid[8],
                    uuid[9], uuid[10], uuid[11], uuid[12], uuid[13], uuid[14], uuid[15]));
                
                if (!Services.Contains(service))
                {
                    Services.Add(service);
                }
            }
        }

        /// <summary>
        /// data still begins with the two company id bytes, so all offsets count from them. A zero
        /// platform byte at offset 2 leaves every field unset.
        /// </summary>
        public void ParseManufactoryData(byte[] data)
        {
            if ((data.Length >= 8))
            {
                if (data[2] != 0)
                {
                    string hwPlatform = string.Format("{0:X2}", data[2]);
                    // The platform byte's two hex digits become "C<high>.<low>", so 0x23 gives
                    // "C2.3".
                    HardwarePlatform = "C" + hwPlatform[0] + "." + hwPlatform[1];

                    Serialnumber = new byte[] { data[3], data[4], data[5], data[6], data[7] };
                }
            }

            // 31 bytes are needed because the last field read, LastFittedId, ends at offset 30.
            if ((data.Length >= 31))
            {
                if (data[2] != 0)
                {
                    BranRecConfig = data[8];
                    // Byte 8 packs the side in bit 0, the brand in bits 1-3 and the receiver
                    // config in bits 4-7. Here a set bit 0 means left, the opposite of the service
                    // data flag. For example, 0x35 gives left, brand 2 and config 3.
                    IsLeftSide = (BranRecConfig & 0x01) != 0;
                    Brand = (byte)((BranRecConfig >> 1) & 0x07);
                    DeviceReceiverConfig = (byte)(BranRecConfig >> 4);
                    // Multi-byte values are read by BitConverter in the machine's byte order.
                    ConfigVersion = BitConverter.ToUInt16(data, 9);
                    DeviceOptions = BitConverter.ToUInt16(data, 11);
                    DeviceLabel = BitConverter.ToUInt16(data, 13);
                    ProductID = BitConverter.ToUInt32(data, 15);

                    OwnNetworkId = ToNetworkAddress(BitConverter.ToUInt32(data, 19));
                    OtherNetworkId = ToNetworkAddress(BitConverter.ToUInt32(data, 23));
                    LastFittedId = BitConverter.ToUInt32(data, 27);
                }
            }
        }

        /// <summary>
        /// Serializes the public read-write properties as XML. FromBytes reverses this through the
        /// parameterless constructor, so the parsed state comes back without RawBytes being parsed
        /// again.
        /// </summary>
        public byte[] ToBytes() 
        {
            XmlSerializer serializer = new XmlSerializer(typeof(BLEAdvertisementPackage));
            MemoryStream stream = new MemoryStream();
            serializer.Serialize(stream, this);
            return stream.ToArray();
        }

        public static BLEAdvertisementPackage FromBytes(byte[] bytes)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(BLEAdvertisementPackage));
            MemoryStream stream = new MemoryStream(bytes);
            return (BLEAdvertisementPackage)serializer.Deserialize(stream);
        }

        private UInt64 ToNetworkAddress(UInt32 networkId)
        {
            // A zero id stays 0 rather than being encoded.
            if (networkId == 0)
                return 0;

            // After the XOR, seven 5-bit groups, lowest first, each become the character code 48
            // plus the group (48 to 79). They are stored from byte 6 down to byte 0, and byte 7
            // stays 0. If v's low five bits are 3, byte 6 becomes 51.
            UInt64 v = 0x474E5253ul ^ networkId;
            UInt64 returnValue = 0ul;

            for (int x = 0; x < 7; x++)
            {
                returnValue |= (UInt64)(byte)(48 + (v & 31)) << (7 - x - 1) * 8;
                v >>= 5;
            }

            return returnValue;
        }    
    }
}
