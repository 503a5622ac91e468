// Stand-in for Plugin.BLE's shared types (Plugin.BLE.Abstractions, .EventArgs, .Exceptions):
// connection parameters, advertisement records, event arguments and exceptions the project uses.
using System;
using Plugin.BLE.Abstractions.Contracts;

namespace Plugin.BLE.Abstractions
{
    public interface IConnectParameters
    {
        bool AutoConnect { get; }
    }

    public struct ConnectParameters : IConnectParameters
    {
        /// <summary>
        /// Plugin.BLE's ConnectParameters also takes a forceBleTransport flag, while this stub has
        /// only autoConnect.
        /// </summary>
        public ConnectParameters(bool autoConnect = false)
        {
            AutoConnect = autoConnect;
        }

        /// <summary>Connect when the device comes in range instead of failing at once.</summary>
        public bool AutoConnect { get; }
    }

    /// <summary>The AD types of an advertisement (Bluetooth assigned numbers).</summary>
    public enum AdvertisementRecordType
    {
        Flags = 0x01,
        UuidsIncomple16Bit = 0x02,
        UuidsComplete16Bit = 0x03,
        UuidsIncomplete32Bit = 0x04,
        UuidCom32Bit = 0x05,
        UuidsIncomplete128Bit = 0x06,
        UuidsComplete128Bit = 0x07,
        ShortLocalName = 0x08,
        CompleteLocalName = 0x09,
        TxPowerLevel = 0x0A,
        ServiceData = 0x16,
        ManufacturerSpecificData = 0xFF
    }

    public class AdvertisementRecord
    {
        public AdvertisementRecord(AdvertisementRecordType type, byte[] data)
        {
            Type = type;
            Data = data;
        }

        public AdvertisementRecordType Type { get; }
        public byte[] Data { get; }
    }
}

namespace Plugin.BLE.Abstractions.EventArgs
{
    public class BluetoothStateChangedArgs : System.EventArgs
    {
        public BluetoothStateChangedArgs(BluetoothState newState)
        {
            NewState = newState;
        }

        public BluetoothState NewState { get; }
    }

    public class DeviceEventArgs : System.EventArgs
    {
        public IDevice Device { get; set; }
    }

    /// <summary>
    /// Plugin.BLE's DeviceErrorEventArgs also carries an ErrorMessage string, while this stub adds
    /// nothing to DeviceEventArgs.
    /// </summary>
    public class DeviceErrorEventArgs : DeviceEventArgs
    {
    }

    public class CharacteristicUpdatedEventArgs : System.EventArgs
    {
        public CharacteristicUpdatedEventArgs(ICharacteristic characteristic)
        {
            Characteristic = characteristic;
        }

        public ICharacteristic Characteristic { get; set; }
    }
}

namespace Plugin.BLE.Abstractions.Exceptions
{
    public class DeviceConnectionException : Exception
    {
        public DeviceConnectionException(Guid deviceId, string deviceName, string message) : base(message)
        {
            DeviceId = deviceId;
            DeviceName = deviceName;
        }

        public Guid DeviceId { get; }
        public string DeviceName { get; }
    }

    public class CharacteristicReadException : Exception
    {
        public CharacteristicReadException(string message) : base(message)
        {
        }
    }
}
