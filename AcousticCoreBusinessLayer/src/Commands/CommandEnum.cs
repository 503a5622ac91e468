/*
 * Single-byte step, toggle and beep command codes, with Undefined as 0xFF.
 */
#region


#endregion

namespace Acoustic.Core.BusinessLayer.Commands
{
    public enum CommandEnum
    {
        UctStbyGoto = 0x50,
        UctStbyWake,
        UctVolInc,
        UctVolDec,
        UctSbInc,
        UctSbDec,
        UctHpInc,
        UctHpDec,
        UctTinVolInc,
        UctTinVolDec,
        UctRecMute,
        UctRecUnmute,
        /// <summary>
        /// Each explicit value restarts the count, and the members after it increase from it; for
        /// example, UctRfOn is 0x68.
        /// </summary>
        UctRfOff = 0x67,
        UctRfOn,
        UctHILock,
        UctHIUnlock,
        /// <summary>
        /// Declared after 0x6A but numbered from 0x60, so this group spans 0x60 to 0x64.
        /// </summary>
        UctIzoom_1DInc = 0x60,
        UctIzoom_1DDec,
        CfgArcPairEn,
        WncOn,
        WncOff,
        PwmBatStatBeepL = 0x80,
        PwmBatStatBeepR,
        Undefined = 0xFF
    }
}
