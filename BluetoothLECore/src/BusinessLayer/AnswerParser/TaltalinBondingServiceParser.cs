/*
 * Decodes an 8-byte bonded-device record. Byte 0 is the handle, byte 1 the device type, and bytes
 * 2 to 7 the six-byte address. A null array or any other length gives null.
 */
using BluetoothLE.Core.BusinessLayer.DataStructures;
using Foundation.Core.BusinessLayer.Commands;
using System;

namespace BluetoothLE.Core.BusinessLayer.AnswerParser
{
    /// <summary>
    /// Parsing Bonding related data
    /// </summary>
    public class TaltalinBondingServiceParser
    {
        
        public BondedDevice ParseBondedDevice(byte[] data)
        {
            if (data != null && data.Length == 8)
            {
                BondedDevice bondedDevice = new BondedDevice();
                // Enum.Parse on the byte's decimal text also accepts values with no named member,
                // so an unknown type byte still yields a numeric enum value instead of failing.
                bondedDevice.DeviceType = (EnumBondedDeviceType)Enum.Parse(typeof(EnumBondedDeviceType), data[1].ToString());
                bondedDevice.DeviceHandle = data[0];
                bondedDevice.DeviceAddress = new byte[] { data[2], data[3], data[4], data[5], data[6], data[7] };
                return bondedDevice;
            }
            return null;
        }
    }
}
