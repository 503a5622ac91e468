/*
 * Decodes a proximity pairing table that is read as a byte array. When exactly 22 bytes are
 * present, bytes 0 to 3 hold a network address, byte 4 the accessory type and bytes 6 to 21 a
 * hopping table. For any other length these getters return an empty string or zero, while
 * GetProximityPairingTable still formats whatever bytes exist. ToString combines the three decoded
 * parts and adds a name for the accessory type code.
 */
using System;

namespace BLE.HI
{
    public class GNProximityPairingTable : ByteArrayProperty
    {
        public string GetProximityPairingTable()
        {
            if (Data == null || Data.Length == 0)
                return "";

            // BitConverter gives hyphen-separated hex such as "0A-1B", and replacing the hyphens
            // yields "0A:1B".
            return BitConverter.ToString(Data).Replace("-", ":");
        }
        public string GetNetworkAddress()
        {
            // Only a 22-byte payload is decoded; a null array or any other length returns an empty
            // string.
            if (Data == null || Data.Length != 22)
                return "";

            byte[] networkAddress = new byte[4];
            Buffer.BlockCopy(Data, 0, networkAddress, 0, 4);

            return BitConverter.ToString(networkAddress).Replace("-", ":");
        }
        public byte GetAccessoryType()
        {
            if (Data == null || Data.Length != 22)
                return 0;

            byte[] accessoryType = new byte[1];
            Buffer.BlockCopy(Data, 4, accessoryType, 0, 1);
            return accessoryType[0];
        }
        public string GetHoppingTable()
        {
            if (Data == null || Data.Length != 22)
                return "";

            byte[] hoppingTable = new byte[16];
            // Byte 5 is skipped, so the hopping table is the last 16 bytes, indexes 6 through 21.
            Buffer.BlockCopy(Data, 6, hoppingTable, 0, 16);

            return BitConverter.ToString(hoppingTable).Replace("-", ":");
        }
        public override string ToString()
        {
            string accessoryString = "";
            byte accessoryTypeBL = GetAccessoryType();

            // Codes without a case fall to Unknown. These include 0x07, 0x0A and 0x0B, and also
            // the 0 that GetAccessoryType returns for a payload of the wrong length.
            switch (accessoryTypeBL)
            {
                case 0x01:
                    accessoryString = "SAS";
                    break;
                case 0x02:
                    accessoryString = "SM";
                    break;
                case 0x03:
                    accessoryString = "SAS2";
                    break;
                case 0x04:
                    accessoryString = "SM2";
                    break;
                case 0x05:
                    accessoryString = "SMPRO2";
                    break;
                case 0x06:
                    accessoryString = "SMMIC2";
                    break;
                case 0x08:
                    accessoryString = "BTB";
                    break;
                case 0x09:
                    accessoryString = "BTB2";
                    break;
                case 0x0C:
                    accessoryString = "RC";
                    break;
                case 0x0D:
                    accessoryString = "RC2";
                    break;
                default:
                    accessoryString = "Unknown";
                    break;
            }

            // The accessory type appears both as its decimal number and as its name, for example
            // "12 - RC".
            return String.Format("Network Address: {0}\nAccessory Type : {1} - {2}\nHopping Table  : {3}",
                GetNetworkAddress(), GetAccessoryType(), accessoryString, GetHoppingTable() );
        }
    }
}
