/*
 * Keeps a one-byte proximity pairing table offset in memory, writes it to the device when set, and
 * turns it into a connector label for display.
 */
using System;
using System.Threading.Tasks;

namespace BLE.HI
{
    public class GNProximityPairingOffset : PlatformProperty
    {
        private byte lastKnownValue = 0xFF;
        private bool lastKnownValueValid = false;

        public byte GetLastKnownProximityPairingTableOffset()
        {
            return lastKnownValue;
        }
        public override string ToString()
        {
            if(!lastKnownValueValid)
                return "N/A";

            string[] connectorNames = { "RC", "BTB", "SASA", "SASB", "SASC" };
            string value = "Unknown";
            byte lastKnownValue = GetLastKnownProximityPairingTableOffset();

            // Only offsets 0 to 4 have a connector name. For example, 2 gives "2 - SASA", while 7
            // gives "7 - Unknown".
            if (lastKnownValue < connectorNames.Length)
                value = connectorNames[lastKnownValue];

            return lastKnownValue.ToString() + " - " + value;
        }
        public async Task SetProximityPairingTableOffset(byte offset)
        {
            // The cached value is updated before the write is awaited, so it stays set even if
            // Write throws.
            lastKnownValueValid = true;
            lastKnownValue = offset;

            await this.Write(new byte[] { offset });
        }
    }
}
