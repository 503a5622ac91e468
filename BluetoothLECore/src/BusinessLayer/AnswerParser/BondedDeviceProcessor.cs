/*
 * Keeps a bonded-device list free of address duplicates. MergeBondedDeviceList appends a device
 * only when no entry already has an equal address, compared byte by byte, and returns the very
 * list it was given, now possibly one longer.
 */
using BluetoothLE.Core.BusinessLayer.DataStructures;
using System.Collections.Generic;

namespace BluetoothLE.Core.BusinessLayer.AnswerParser
{
    /// <summary>
    /// Class processing bonded device
    /// </summary>
    public class BondedDeviceProcessor : IBondedDeviceProcessor
    {
        public List<BondedDevice> MergeBondedDeviceList(List<BondedDevice> bondedDevicesList, BondedDevice bondedDevice)
        {
            if (bondedDevicesList.Count == 0)
            {
                bondedDevicesList.Add(bondedDevice);
            }
            else
            {
                bool newDeviceFlag = true;
                // Scans the whole list even after a match; the flag only records whether any
                // address matched.
                foreach (BondedDevice bondedDevice1 in bondedDevicesList)
                {
                    if (CompareDeviceAddress(bondedDevice1.DeviceAddress, bondedDevice.DeviceAddress))
                    {
                        newDeviceFlag = false;
                    }
                }
                if (newDeviceFlag)
                {
                    bondedDevicesList.Add(bondedDevice);
                }
            }
            return bondedDevicesList;
        }

        public bool CompareDeviceAddress(byte[] address1, byte[] address2)
        {
            bool isDevice = true;
            // The length comes from address1, so extra bytes in address2 are ignored and a shorter
            // address2 throws IndexOutOfRangeException.
            for (int i = 0; i < address1.Length; i++)
            {
                if (address1[i] != address2[i])
                {
                    isDevice = false;
                }
            }
            return isDevice;
        }
    }
}
