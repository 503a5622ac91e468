namespace Taltalin.Core.Program
{
    /// <summary>
    /// Provisional list of Programs.
    /// </summary>
    enum ProgramNamesSyleVo
    {
        /// <summary>
        /// The same number can mean a different program than in the Telriria table, so look names
        /// up by brand.
        /// </summary>
        Universal = 1,
        NoisyEnvironment = 2,
        PhoneAcoustically = 3,
        PhonemT = 4,
        BluetoothPhone = 5,
        Music = 6,
        Tv = 7,
        OutdoorSport = 8,
        Privacy = 9,
        Tinnitus = 10,
        InductionLoopmT = 11,

        AudioInput = 15,

        AfternoonStroll = 16,
        StreamingAudio = 17,
        EasyTekFm = 18,
        PhoneMT = 19,
        PhoneT = 20,
        InductionLoopT = 21,
        ReveberantRoom = 22,
        PhoneSurround = 23,
        Playback = 24,
        LiveListening = 25,
        MakingMusic = 26,
        MusicPlusHd = 27,


    }
}
