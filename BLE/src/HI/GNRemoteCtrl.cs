/*
 * Reads a two-byte remote control setting. A non-zero first byte means RFT is enabled and a
 * non-zero second byte means RFU is enabled; any other length reports both as false.
 */
using System;

namespace BLE.HI
{
    public class GNRemoteCtrl : PlatformProperty
    {
        public bool GetRFTEnabled()
        {
            return Data != null && Data.Length == 2 && Data[0]!=0;
        }
        public bool GetRFUEnabled()
        {
            return Data != null && Data.Length == 2 && Data[1]!=0;
        }
        public override string ToString()
        {
            return String.Format("RFT Enabled: {0}, RFU Enabled: {1}", GetRFTEnabled(), GetRFUEnabled());
        }
    }
}
