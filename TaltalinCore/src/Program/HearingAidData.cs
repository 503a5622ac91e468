/*
 * Holds volume and tinnitus masker volume, both settable only within this assembly.
 */
using Taltalin.Core.Sound;

namespace Taltalin.Core.Program
{
    public class HearingAidData
    {
        public Volume Volume { get; internal set; }
        public TinnitusMaskerVolume TinnitusVolume { get; internal set; }
    }
}
