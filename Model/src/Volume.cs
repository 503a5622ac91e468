/*
 * Holds a volume byte and a mute flag as a value with field-wise equality, plus Default and
 * Undefined presets.
 */
using System;

namespace Model
{
    public struct Volume
    {
        public Byte CurrentVolume { get; set; }
        public bool Muted { get; set; }

        public Volume(Byte volume, Boolean isMuted)
        {
            CurrentVolume = volume;
            Muted = isMuted;
        }

        public static Volume Default()
        {
            return new Volume(170, false);
        }
        public static Volume Undefined()
        {
            // Undefined is volume 0 and not muted, and nothing else marks it, so a real volume of
            // 0 that is not muted also reads as undefined.
            return new Volume(0, false);
        }

        public Boolean IsUndefined()
        {
            // Compares both fields against the Undefined preset, so a muted volume of 0 is not
            // undefined.
            return this == Undefined();
        }

        public override String ToString()
        {
            return String.Format("(CurrentVolume={0}, Muted={1})", CurrentVolume, Muted);
        }

        public Boolean Equals(Volume other)
        {
            return this == other;
        }
        public override Boolean Equals(object obj)
        {
            return obj is Volume && this == (Volume)obj;
        }
        public static Boolean operator ==(Volume x, Volume y)
        {
            // Both the volume byte and the mute flag must match.
            return x.CurrentVolume == y.CurrentVolume && x.Muted == y.Muted;
        }
        public static Boolean operator !=(Volume x, Volume y)
        {
            return !(x == y);
        }
        public override int GetHashCode()
        {
            return new { x1 = this.CurrentVolume, x2 = this.Muted }.GetHashCode();
        }
    }
}
