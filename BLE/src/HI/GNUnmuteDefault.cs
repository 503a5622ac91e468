/*
 * Reports the first data byte as the unmute microphone attenuation, or 0 when there is no data.
 * The string form pads the value to three characters.
 */
using System;

namespace BLE.HI
{
    public class GNUnmuteDefault : PlatformProperty
    {
        public byte GetUnmuteMicrophoneAttenuation()
        {
            if (Data != null && Data.Length != 0)
                return Data[0];
            return 0;
        }
        public override string ToString()
        {
            return String.Format("Microphone: {0,3}",GetUnmuteMicrophoneAttenuation());
        }
    }
}
