/*
 * Maps Telriria program numbers to names; the numbers skip 9, 11 to 14, 20 to 22 and 24.
 */
namespace Taltalin.Core.Program
{
    /// <summary>
    /// Provisional list of Programs.
    /// </summary> 
    enum ProgramNamesTelriria
    {
        Universal = 1,
        NoisyEnvironment = 2,
        PhoneAcoustically = 3,
        PhoneT = 4,
        BluetoothPhone = 5,
        Music = 6,
        Tv = 7,
        OutdoorSport = 8,
        Tinnitus = 10,

        AudioInput = 15,

        /// <summary>
        /// Number 16 is Focus360 here but AfternoonStroll in the SyleVo table, and 23 is PhonemT
        /// here but PhoneSurround there.
        /// </summary>
        Focus360 = 16,
        StreamingAudio = 17,
        EasyTekFm = 18,
        PhoneMT = 19,
        PhonemT = 23,
        LiveListening = 25,
        MakingMusic = 26,
        MusicPlusHd = 27,
        HomeListening = 28,
        CrossPhone = 29,
        Dereverberation = 30
    }
}
