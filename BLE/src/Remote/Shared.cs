/*
 * Defines the wire vocabulary of the remote layer: string names for messages, small records for
 * devices, and MarshallingUtility. MarshallingUtility turns devices, strings, UUID lists and host
 * details into byte arrays and back. Integers are 4-byte Int32 values in the platform's byte order
 * via BitConverter, strings are a byte-count prefix plus UTF-8, and UUIDs are the 16 bytes of
 * Guid.ToByteArray. The deserializers share a ref position that each call advances past what it
 * read, so calls must follow the exact order the matching serializer wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BLE.Remote
{
    /// <summary>
    /// Each value is the text that identifies a message, so changing a value changes what is sent
    /// and what is matched.
    /// </summary>
    class Commands
    {
        internal const String START_SCANNING = "StartScanning";
        internal const String STOP_SCANNING = "StopScanning";
        internal const String RETRIEVE_DEVICES = "RetrieveDevices";
        internal const String CONNECT = "Connect";
        internal const String DISCONNECT = "Disconnect";
        internal const String REGISTER_FOR_RSSI = "RegisterRSSI";
        internal const String UNREGISTER_FOR_RSSI = "UnregisterRSSI";
        internal const String DISCOVER_SERVICES = "DiscoverServices";
        internal const String DISCOVER_CHARACTERISTICS = "DiscoverCharacteristics";
        internal const String DISCOVER_DESCRIPTORS = "DiscoverDescriptors";
        internal const String ADD_NOTIFY = "AddNotify";
        internal const String REMOTE_NOTIFY = "RemoveNotify";
        internal const String WRITE = "Write";
        internal const String READ = "Read";
        internal const String BOND = "Bond";
        internal const String MTU = "MTU";
        internal const String HOST = "Host";

        internal const String ON_RETRIEVE_DEVICES = "OnRetrieveDevices";
        internal const String ON_DEVICE_FOUND = "OnDeviceFound";
        internal const String ON_RSSI = "OnRSSI";
        internal const String ON_HOST_STATE_CHANGED = "OnHostStateChanged";
        internal const String ON_STATE_CHANGED = "OnStateChanged";
        internal const String ON_BOND_STATE_CHANGED = "OnBondStateChanged";
        internal const String ON_DISCOVER_SERVICES_COMPLETED = "OnServiceDiscoveryCompleted";
        internal const String ON_DISCOVER_CHARACTERISTICS_COMPLETED = "OnCharacteristicsDiscoveryCompleted";
        internal const String ON_DISCOVER_DESCRIPTORS_COMPLETED = "OnDescriptorDiscoveryCompleted";

        internal const String ON_WRITE = "OnWrite";
        internal const String ON_WRITE_FAILED = "OnWriteFailed";

        internal const String ON_READ = "OnRead";
        internal const String ON_READ_FAILED = "OnReadFailed";
        internal const String ON_NOTIFY = "OnNotify";

        internal const String ON_MTU = "OnMTU";
        internal const String ON_HOST_INFORMATION = "OnHostInfo";
        internal const String ON_NAME_UPDATED = "OnName";
    }

    /// <summary>
    /// State is stored as text because SerializeDevice writes the enum's ToString() form.
    /// </summary>
    class DeviceInfo
    {
        internal String Name;
        internal Guid UUID;
        internal String State;
    }

    class FoundDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// Stays 0 until DeserializeFoundDevice reads a value.
        /// </summary>
        internal Int32 RSSI = 0;
        internal BLEAdvertisementPackage Advertisement;
    }

    class MarshallingUtility
    {
        internal static byte[] SerializeUUID(Guid uuid)
        {
            return uuid.ToByteArray();
        }

        /// <summary>
        /// Null and empty both yield only a 4-byte zero count, so the reader gets an empty list
        /// either way; two UUIDs give 4 + 2×16 = 36 bytes.
        /// </summary>
        internal static byte[] SerializeUUIDList(List<Guid> uuids)
        {
            if (uuids == null || uuids.Count == 0)
            {
                return BitConverter.GetBytes(0);
            }

            using (MemoryStream stream = new MemoryStream())
            {
                byte[] tmp = BitConverter.GetBytes(uuids.Count);
                stream.Write(tmp, 0, tmp.Length);
                foreach (Guid g in uuids)
                {
                    tmp = SerializeUUID(g);
                    stream.Write(tmp, 0, tmp.Length);
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Array.Copy throws if fewer than 16 bytes remain, and position moves only after a
        /// successful copy.
        /// </summary>
        internal static Guid DeserializeUUID(byte[] data, ref int position)
        {
            byte[] uuid = new byte[16];
            Array.Copy(data, position, uuid, 0, uuid.Length);
            position += uuid.Length;
            return new Guid(uuid);
        }

        /// <summary>
        /// Taking count as a long lets callers pass products such as cnt * 16 that exceed Int32.
        /// With 40 bytes and position 4, a count of up to 36 passes and 37 throws; a negative count
        /// or position always throws.
        /// </summary>
        private static void EnsureAvailable(byte[] data, int position, long count)
        {
            if (count < 0 || position < 0 || count > (long)data.Length - position)
            {
                throw new ArgumentException("Length exceeds the message size.", "data");
            }
        }

        internal static List<Guid> DeserializeUUIDList(byte[] data, ref int position)
        {
            // BitConverter throws if fewer than 4 bytes remain for the count.
            int cnt = BitConverter.ToInt32(data, position);
            position += 4;
            // A zero or negative count skips both the check and the loop, giving an empty list. A
            // positive count is checked in full before any UUID is read, so a count of 1,000,000
            // in a short message fails at once.
            if (cnt > 0)
            {
                // Multiplying as a long means a count near Int32.MaxValue cannot wrap to a small
                // size that would pass.
                EnsureAvailable(data, position, (long)cnt * 16);
            }
            List<Guid> ret = new List<Guid>();
            for (Int32 i = 0; i < cnt; i++)
            {
                ret.Add(DeserializeUUID(data, ref position));
            }
            return ret;
        }

        internal static byte[] SerializeString(String text)
        {
            if (text == null)
            {
                text = "";
            }

            // Trimming means leading and trailing spaces do not survive a round trip.
            text = text.Trim();

            // The prefix is the UTF-8 byte count, not the character count: "Hé" gives a prefix of
            // 3 and 7 bytes in all.
            byte[] header = BitConverter.GetBytes(Encoding.UTF8.GetByteCount(text));
            byte[] nativeString = Encoding.UTF8.GetBytes(text);
            byte[] returnValue = new byte[header.Length + nativeString.Length];
            header.CopyTo(returnValue, 0);
            nativeString.CopyTo(returnValue, header.Length);
            return returnValue;
        }

        internal static String DeserializeString(byte[] data, ref int position)
        {
            int cnt = BitConverter.ToInt32(data, position);
            position += 4;

            // A zero or negative length returns an empty string, with only the 4-byte prefix
            // consumed.
            if (cnt > 0)
            {
                EnsureAvailable(data, position, cnt);
                byte[] nativeString = new byte[cnt];
                Array.Copy(data, position, nativeString, 0, cnt);
                position += cnt;
                return Encoding.UTF8.GetString(nativeString, 0, cnt);
            }
            return "";
        }

        internal static byte[] SerializeDevice(IBLEDevice device)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // The field order (name, UUID, state) must match DeserializeDevice.
                byte[] tmp = SerializeString(device.Name);
                stream.Write(tmp, 0, tmp.Length);
                tmp = SerializeUUID(device.UUID);
                stream.Write(tmp, 0, tmp.Length);
                tmp = SerializeString(device.State.ToString());
                stream.Write(tmp, 0, tmp.Length);

                return stream.ToArray();
            }
        }

        internal static DeviceInfo DeserializeDevice(byte[] data, ref int position, DeviceInfo di = null)
        {
            // Passing an existing object lets DeserializeFoundDevice fill the base fields of its
            // FoundDeviceInfo.
            di = di ?? new DeviceInfo();
            di.Name = DeserializeString(data, ref position);
            di.UUID = DeserializeUUID(data, ref position);
            di.State = DeserializeString(data, ref position);
            return di;
        }

        internal static FoundDeviceInfo DeserializeFoundDevice(byte[] data, ref int position)
        {
            FoundDeviceInfo device = new FoundDeviceInfo();
            DeserializeDevice(data, ref position, device);

            int advertisementLength = BitConverter.ToInt32(data, position);
            // The length is checked against the bytes after its own 4-byte prefix before the array
            // is allocated, so a negative or oversized length throws instead of allocating.
            EnsureAvailable(data, position + 4, advertisementLength);
            byte[] bytes = new byte[advertisementLength];
            position += 4;
            Array.Copy(data, position, bytes, 0, bytes.Length);
            position += bytes.Length;
            device.Advertisement = BLEAdvertisementPackage.FromBytes(bytes);
            // The RSSI follows the advertisement bytes; ToInt32 throws if the message ends early.
            device.RSSI = BitConverter.ToInt32(data, position);
            position += 4;
            return device;
        }

        internal static byte[] SerializeFoundDevice(IBLEDevice device, BLEAdvertisementPackage advertisementInfo, int rssi)
        {
            // The layout is the device fields, a 4-byte advertisement length, the advertisement
            // bytes and a 4-byte RSSI, the order DeserializeFoundDevice reads.
            byte[] data = advertisementInfo.ToBytes();
            using (MemoryStream stream = new MemoryStream())
            {
                byte[] tmp = MarshallingUtility.SerializeDevice(device);
                stream.Write(tmp, 0, tmp.Length);
                tmp = BitConverter.GetBytes(data.Length);
                stream.Write(tmp, 0, tmp.Length);
                stream.Write(data, 0, data.Length);
                tmp = BitConverter.GetBytes(rssi);
                stream.Write(tmp, 0, tmp.Length);
                return stream.ToArray();
            }
        }

        internal static BLEHostInformation DeserializeHostInformation(byte[] data, ref int position)
        {
            // Object initializers run in written order, so fields are read as HostName, OSBuild,
            // OSSDKVersion, OSVersion, Version. This matches SerializeHostInformation rather than
            // the order the properties are declared.
            return new BLEHostInformation() { HostName = DeserializeString(data, ref position), OSBuild = DeserializeString(data, ref position), OSSDKVersion = DeserializeString(data, ref position), OSVersion = DeserializeString(data, ref position), Version = DeserializeString(data, ref position) };
        }

        internal static byte[] SerializeHostInformation(BLEHostInformation info)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                byte[] tmp = SerializeString(info.HostName);
                stream.Write(tmp, 0, tmp.Length);
                tmp = SerializeString(info.OSBuild);
                stream.Write(tmp, 0, tmp.Length);
                tmp = SerializeString(info.OSSDKVersion);
                stream.Write(tmp, 0, tmp.Length);
                tmp = SerializeString(info.OSVersion);
                stream.Write(tmp, 0, tmp.Length);
                tmp = SerializeString(info.Version);
                stream.Write(tmp, 0, tmp.Length);
                return stream.ToArray();
            }
        }
    }
}
