/*
 * Holds an IntelliZoom and a SideLookNarrowFocus setting; two configurations are equal under ==
 * only when both members are equal under their own ==, and != negates that.
 */
using Taltalin.Core.Sound;

namespace Taltalin.Core.SpatialConfigurator
{
    public struct SpatialConfiguration
    {
        public Sound.IntelliZoom IntelliZoom { get; set; }

        public Sound.SideLookNarrowFocus SideLookNarrowFocus { get; set; }

        public static bool operator ==(SpatialConfiguration sf1, SpatialConfiguration sf2)
        {
            return (sf1.SideLookNarrowFocus == sf2.SideLookNarrowFocus && sf1.IntelliZoom == sf2.IntelliZoom);
        }

        public static bool operator !=(SpatialConfiguration sf1, SpatialConfiguration sf2)
        {
            return !(sf1 == sf2);
        }
    }
}
