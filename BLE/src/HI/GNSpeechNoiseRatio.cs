/*
 * Splits a two-byte payload into the own speech-to-noise value (byte 0) and the other one (byte
 * 1). Any other length gives 0 for both, and the string form pads each value to three characters.
 */
using System;

namespace BLE.HI
{
    public class GNSpeechNoiseRatio : PlatformProperty
    {
        public byte GetOwnSpeechNoiseRatio()
        {
            if (Data != null && Data.Length == 2)
                return Data[0];
            return 0;
        }
        public byte GetOtherSpeechNoiseRatio()
        {
            if (Data != null && Data.Length == 2)
                return Data[1];
            return 0;
        }
        public override string ToString()
        {
            return String.Format("Own   HI: {0,3}\nOther HI: {1,3}",GetOwnSpeechNoiseRatio(), GetOtherSpeechNoiseRatio());
        }
    }
}
